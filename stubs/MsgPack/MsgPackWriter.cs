// Replacement, written for this project, for the MsgPack library's MsgPackWriter that the code names:
// writes msgpack to a stream (integers in their smallest form, float32/64, nil, bool, UTF-8 strings as
// fixstr/str16/str32, array and map headers).
using System;
using System.IO;
using System.Text;

namespace MsgPack {
	public class MsgPackWriter {
		Stream strm;
		byte[] buf = new byte[9];

		public MsgPackWriter(Stream strm) {
			this.strm = strm;
		}

		public void Write(bool x) { strm.WriteByte((byte)(x ? TypePrefixes.True : TypePrefixes.False)); }
		public void Write(byte x) { Write((ulong)x); }
		public void Write(ushort x) { Write((ulong)x); }
		public void Write(uint x) { Write((ulong)x); }
		public void Write(sbyte x) { Write((long)x); }
		public void Write(short x) { Write((long)x); }
		public void Write(int x) { Write((long)x); }
		public void Write(float x) { Head(TypePrefixes.Float, (uint)BitConverter.SingleToInt32Bits(x), 4); }
		public void Write(double x) { Head(TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits(x), 8); }
		public void WriteNil() { strm.WriteByte((byte)TypePrefixes.Nil); }
		public void WriteArrayHeader(int n) { Header(n, TypePrefixes.FixArray, TypePrefixes.Array16, TypePrefixes.Array32, 16); }
		public void WriteMapHeader(int n) { Header(n, TypePrefixes.FixMap, TypePrefixes.Map16, TypePrefixes.Map32, 16); }

		public void Write(ulong x) {
			if (x < 0x80) strm.WriteByte((byte)x);
			else if (x <= byte.MaxValue) Head(TypePrefixes.UInt8, x, 1);
			else if (x <= ushort.MaxValue) Head(TypePrefixes.UInt16, x, 2);
			else if (x <= uint.MaxValue) Head(TypePrefixes.UInt32, x, 4);
			else Head(TypePrefixes.UInt64, x, 8);
		}

		public void Write(long x) {
			if (x >= 0) Write((ulong)x);
			else if (x >= -32) strm.WriteByte((byte)x);
			else if (x >= sbyte.MinValue) Head(TypePrefixes.Int8, (ulong)x, 1);
			else if (x >= short.MinValue) Head(TypePrefixes.Int16, (ulong)x, 2);
			else if (x >= int.MinValue) Head(TypePrefixes.Int32, (ulong)x, 4);
			else Head(TypePrefixes.Int64, (ulong)x, 8);
		}

		public void Write(string s) {
			if (s == null) {
				WriteNil();
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			Header(bytes.Length, TypePrefixes.FixRaw, TypePrefixes.Raw16, TypePrefixes.Raw32, 32);
			strm.Write(bytes, 0, bytes.Length);
		}

		// Type byte followed by the low n bytes of v, big-endian.
		void Head(TypePrefixes type, ulong v, int n) {
			buf[0] = (byte)type;
			for (int i = 0; i < n; i++) buf[n - i] = (byte)(v >> (8 * i));
			strm.Write(buf, 0, n + 1);
		}

		void Header(int n, TypePrefixes fix, TypePrefixes t16, TypePrefixes t32, int fixCount) {
			if (n < 0) throw new ArgumentOutOfRangeException("n");
			if (n < fixCount) strm.WriteByte((byte)((int)fix | n));
			else if (n <= ushort.MaxValue) Head(t16, (ulong)n, 2);
			else Head(t32, (ulong)n, 4);
		}
	}
}
