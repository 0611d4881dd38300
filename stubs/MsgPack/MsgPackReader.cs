// Replacement, written for this project, for the MsgPack library's MsgPackReader that the code names:
// reads msgpack from a stream one value header at a time. Read() takes the next header (and the value
// of a number); raw payloads are then taken with ReadValueRaw, array and map items with further Reads.
using System;
using System.IO;

namespace MsgPack {
	public class MsgPackReader {
		Stream strm;
		byte[] buf = new byte[8];

		public MsgPackReader(Stream strm) {
			this.strm = strm;
		}

		public TypePrefixes Type { get; private set; }
		public uint Length { get; private set; }
		public long ValueSigned64 { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public int ValueSigned { get { return (int)ValueSigned64; } }
		public uint ValueUnsigned { get { return (uint)ValueUnsigned64; } }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }

		// False at the end of the stream; throws on a truncated value or a header this format lacks.
		public bool Read() {
			int b = strm.ReadByte();
			if (b < 0) return false;
			if (b < 0x80) { Type = TypePrefixes.PositiveFixNum; SetInt(b); }
			else if (b >= 0xe0) { Type = TypePrefixes.NegativeFixNum; SetInt((sbyte)b); }
			else if (b < 0x90) { Type = TypePrefixes.FixMap; Length = (uint)(b & 0x0f); }
			else if (b < 0xa0) { Type = TypePrefixes.FixArray; Length = (uint)(b & 0x0f); }
			else if (b < 0xc0) { Type = TypePrefixes.FixRaw; Length = (uint)(b & 0x1f); }
			else {
				Type = (TypePrefixes)b;
				switch (Type) {
					case TypePrefixes.Nil: case TypePrefixes.False: case TypePrefixes.True: break;
					case TypePrefixes.Float: ValueFloat = BitConverter.Int32BitsToSingle((int)Big(4)); break;
					case TypePrefixes.Double: ValueDouble = BitConverter.Int64BitsToDouble((long)Big(8)); break;
					case TypePrefixes.UInt8: SetInt((long)Big(1)); break;
					case TypePrefixes.UInt16: SetInt((long)Big(2)); break;
					case TypePrefixes.UInt32: SetInt((long)Big(4)); break;
					case TypePrefixes.UInt64: SetInt((long)Big(8)); break;
					case TypePrefixes.Int8: SetInt((sbyte)Big(1)); break;
					case TypePrefixes.Int16: SetInt((short)Big(2)); break;
					case TypePrefixes.Int32: SetInt((int)Big(4)); break;
					case TypePrefixes.Int64: SetInt((long)Big(8)); break;
					case TypePrefixes.Raw16: case TypePrefixes.Array16: case TypePrefixes.Map16: Length = (uint)Big(2); break;
					case TypePrefixes.Raw32: case TypePrefixes.Array32: case TypePrefixes.Map32: Length = (uint)Big(4); break;
					default: throw new FormatException("unsupported msgpack header 0x" + b.ToString("x2"));
				}
			}
			return true;
		}

		public int ReadValueRaw(byte[] buf, int offset, int count) {
			for (int done = 0; done < count; ) {
				int n = strm.Read(buf, offset + done, count - done);
				if (n <= 0) throw new EndOfStreamException();
				done += n;
			}
			return count;
		}

		// Both views hold the same bits; UInt64 values past long.MaxValue are negative in ValueSigned64.
		void SetInt(long v) {
			ValueSigned64 = v;
			ValueUnsigned64 = (ulong)v;
		}

		ulong Big(int n) {
			ReadValueRaw(buf, 0, n);
			ulong v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | buf[i];
			return v;
		}
	}
}
