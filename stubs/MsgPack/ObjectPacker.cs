// Replacement, written for this project, for the MsgPack library's ObjectPacker that the code names:
// packs an object graph as msgpack, each object as a map of field name -> value over its instance
// fields (public and private, auto-property backing fields, fields of the game's base classes; the
// walk stops at UnityEngine types). Enums go as their integer value. Unpack builds objects without
// running constructors and sets the fields by name; unknown names are skipped.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace MsgPack {
	public class ObjectPacker {
		static readonly ConcurrentDictionary<Type, Dictionary<string, FieldInfo>> cache = new ConcurrentDictionary<Type, Dictionary<string, FieldInfo>>();

		public byte[] Pack(object o) {
			using (MemoryStream strm = new MemoryStream()) {
				Write(new MsgPackWriter(strm), o);
				return strm.ToArray();
			}
		}

		public T Unpack<T>(byte[] buf) {
			object o = Unpack(typeof(T), buf);
			return o == null ? default(T) : (T)o;
		}

		// Reads one value from the start of buf; bytes after it are ignored.
		public object Unpack(Type type, byte[] buf) {
			using (MemoryStream strm = new MemoryStream(buf)) {
				return Read(new MsgPackReader(strm), type);
			}
		}

		static Dictionary<string, FieldInfo> Fields(Type type) {
			return cache.GetOrAdd(type, t => {
				var fields = new Dictionary<string, FieldInfo>();
				for (; t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						// A base class field hidden by a same-named derived one is keyed "Base.name".
						fields[fields.ContainsKey(f.Name) ? t.Name + "." + f.Name : f.Name] = f;
					}
				}
				return fields;
			});
		}

		void Write(MsgPackWriter w, object o) {
			if (o == null) {
				w.WriteNil();
				return;
			}
			Type type = o.GetType();
			if (type.IsEnum) o = Convert.ChangeType(o, Enum.GetUnderlyingType(type));
			switch (o) {
				case bool v: w.Write(v); return;
				case sbyte v: w.Write(v); return;
				case byte v: w.Write(v); return;
				case short v: w.Write(v); return;
				case ushort v: w.Write(v); return;
				case int v: w.Write(v); return;
				case uint v: w.Write(v); return;
				case long v: w.Write(v); return;
				case ulong v: w.Write(v); return;
				case float v: w.Write(v); return;
				case double v: w.Write(v); return;
				case string v: w.Write(v); return;
				case IList list:
					if (type.IsArray && type.GetArrayRank() != 1) throw new NotSupportedException("multi-dimensional array " + type);
					w.WriteArrayHeader(list.Count);
					foreach (object e in list) Write(w, e);
					return;
			}
			if (type.IsPrimitive) throw new NotSupportedException(type.ToString());
			var fields = Fields(type);
			w.WriteMapHeader(fields.Count);
			foreach (var kv in fields) {
				w.Write(kv.Key);
				Write(w, kv.Value.GetValue(o));
			}
		}

		// Reads one value as type; typeof(object) gives the plain form (long, ulong, float, double, bool,
		// string, object[], Dictionary<object, object>).
		object Read(MsgPackReader r, Type type) {
			if (!r.Read()) throw new FormatException("msgpack data ends early");
			type = Nullable.GetUnderlyingType(type) ?? type;
			switch (r.Type) {
				case TypePrefixes.Nil: return null;
				case TypePrefixes.True: return As(true, type);
				case TypePrefixes.False: return As(false, type);
				case TypePrefixes.Float: return As(r.ValueFloat, type);
				case TypePrefixes.Double: return As(r.ValueDouble, type);
				case TypePrefixes.UInt64: return As(r.ValueUnsigned64, type);
				case TypePrefixes.FixRaw: case TypePrefixes.Raw16: case TypePrefixes.Raw32:
					byte[] bytes = new byte[r.Length];
					r.ReadValueRaw(bytes, 0, bytes.Length);
					return As(Encoding.UTF8.GetString(bytes), type);
				case TypePrefixes.FixArray: case TypePrefixes.Array16: case TypePrefixes.Array32:
					return ReadList(r, type == typeof(object) ? typeof(object[]) : type, (int)r.Length);
				case TypePrefixes.FixMap: case TypePrefixes.Map16: case TypePrefixes.Map32:
					return ReadMap(r, type, (int)r.Length);
				default: return As(r.ValueSigned64, type);
			}
		}

		static object As(object v, Type type) {
			if (type == typeof(object) || type.IsInstanceOfType(v)) return v;
			if (type.IsEnum) return Enum.ToObject(type, v);
			return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}

		object ReadList(MsgPackReader r, Type type, int n) {
			if (type.IsArray) {
				Type et = type.GetElementType();
				Array a = Array.CreateInstance(et, n);
				for (int i = 0; i < n; i++) a.SetValue(Read(r, et), i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(type);
			Type elem = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
			for (int i = 0; i < n; i++) list.Add(Read(r, elem));
			return list;
		}

		object ReadMap(MsgPackReader r, Type type, int n) {
			if (type == typeof(object)) {
				var dict = new Dictionary<object, object>(n);
				for (int i = 0; i < n; i++) {
					object key = Read(r, typeof(object));
					dict[key] = Read(r, typeof(object));
				}
				return dict;
			}
			var fields = Fields(type);
			object o = RuntimeHelpers.GetUninitializedObject(type);
			for (int i = 0; i < n; i++) {
				string name = Read(r, typeof(string)) as string;
				FieldInfo f;
				if (name != null && fields.TryGetValue(name, out f)) f.SetValue(o, Read(r, f.FieldType));
				else Read(r, typeof(object));
			}
			return o;
		}
	}
}
