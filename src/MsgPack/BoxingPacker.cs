/*
 * Converts between boxed .NET values and MessagePack bytes by walking objects recursively. Packing
 * writes through a MsgPackWriter: null becomes nil, the listed primitive types are written
 * directly, IDictionary instances and arrays of KeyValuePair become maps, other arrays become
 * arrays, and anything else throws NotSupportedException. Unpacking reads one value from a
 * MsgPackReader and rebuilds it as boxed numbers, bool, null, byte[], object[] or
 * Dictionary<object, object>. The stream and byte-array overloads only wrap their input and
 * delegate to the two recursive methods.
 */
namespace MsgPack
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;

	public class BoxingPacker
	{
		static BoxingPacker()
		{
			// Keeps the open KeyValuePair<,> definition so the array branch can recognise arrays
			// of KeyValuePair with any key and value types.
			BoxingPacker.KeyValuePairDefinitionType = typeof(KeyValuePair<object, object>).GetGenericTypeDefinition();
		}

		public BoxingPacker()
		{
		}

		public void Pack(Stream strm, object o)
		{
			MsgPackWriter writer = new MsgPackWriter(strm);
			this.Pack(writer, o);
		}

		public byte[] Pack(object o)
		{
			using (MemoryStream strm = new MemoryStream())
			{
				this.Pack(strm, o);
				return strm.ToArray();
			}
		}

		void Pack(MsgPackWriter writer, object o)
		{
			if (o == null)
			{
				writer.WriteNil();
				return;
			}

			Type type = o.GetType();
			// Primitives are matched by exact runtime type; char, IntPtr and UIntPtr are primitive
			// but unlisted, so they reach the throw below.
			if (type.IsPrimitive)
			{
				if (type.Equals(typeof(int)))
				{
					writer.Write((int)o);
				}
				else if (type.Equals(typeof(uint)))
				{
					writer.Write((uint)o);
				}
				else if (type.Equals(typeof(float)))
				{
					writer.Write((float)o);
				}
				else if (type.Equals(typeof(double)))
				{
					writer.Write((double)o);
				}
				else if (type.Equals(typeof(long)))
				{
					writer.Write((long)o);
				}
				else if (type.Equals(typeof(ulong)))
				{
					writer.Write((ulong)o);
				}
				else if (type.Equals(typeof(bool)))
				{
					writer.Write((bool)o);
				}
				else if (type.Equals(typeof(byte)))
				{
					writer.Write((byte)o);
				}
				else if (type.Equals(typeof(sbyte)))
				{
					writer.Write((sbyte)o);
				}
				else if (type.Equals(typeof(short)))
				{
					writer.Write((short)o);
				}
				else if (type.Equals(typeof(ushort)))
				{
					writer.Write((ushort)o);
				}
				else
				{
					throw new NotSupportedException();
				}
				return;
			}

			// Any IDictionary, generic or not, becomes a map: the header carries Count, then each
			// entry writes its key and then its value, recursing for nested values.
			IDictionary dict = o as IDictionary;
			if (dict != null)
			{
				writer.WriteMapHeader(dict.Count);
				foreach (DictionaryEntry entry in dict)
				{
					this.Pack(writer, entry.Key);
					this.Pack(writer, entry.Value);
				}
				return;
			}

			if (type.IsArray)
			{
				Array arr = (Array)o;
				Type elementType = type.GetElementType();
				// An array such as KeyValuePair<string, int>[] is written as a map with one pair
				// per element; Key and Value are read by reflection because the element type is
				// only known at run time.
				if (elementType.IsGenericType && elementType.GetGenericTypeDefinition().Equals(BoxingPacker.KeyValuePairDefinitionType))
				{
					PropertyInfo keyProp = elementType.GetProperty("Key");
					PropertyInfo valueProp = elementType.GetProperty("Value");
					writer.WriteMapHeader(arr.Length);
					for (int i = 0; i < arr.Length; i++)
					{
						object elem = arr.GetValue(i);
						this.Pack(writer, keyProp.GetValue(elem, null));
						this.Pack(writer, valueProp.GetValue(elem, null));
					}
				}
				else
				{
					writer.WriteArrayHeader(arr.Length);
					for (int i = 0; i < arr.Length; i++)
					{
						this.Pack(writer, arr.GetValue(i));
					}
				}
				return;
			}
			throw new NotSupportedException();
		}

		public object Unpack(Stream strm)
		{
			MsgPackReader reader = new MsgPackReader(strm);
			return this.Unpack(reader);
		}

		public object Unpack(byte[] buf, int offset, int size)
		{
			using (MemoryStream strm = new MemoryStream(buf, offset, size))
			{
				return this.Unpack(strm);
			}
		}

		public object Unpack(byte[] buf)
		{
			return this.Unpack(buf, 0, buf.Length);
		}

		/// <summary>
		/// Each call consumes one complete value, recursing once per array element and twice per
		/// map entry; Read returning false is reported as FormatException.
		/// </summary>
		object Unpack(MsgPackReader reader)
		{
			if (!reader.Read())
			{
				throw new FormatException();
			}

			switch (reader.Type)
			{
				// Signed encodings of 32 bits or fewer share ValueSigned and only Int64 uses
				// ValueSigned64, so the boxed type follows the wire encoding rather than the type
				// that was packed.
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.PositiveFixNum:
					{
						return reader.ValueSigned;
					}

				case TypePrefixes.Int64:
					{
						return reader.ValueSigned64;
					}

				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					{
						return reader.ValueUnsigned;
					}

				case TypePrefixes.UInt64:
					{
						return reader.ValueUnsigned64;
					}

				case TypePrefixes.True:
					{
						return true;
					}

				case TypePrefixes.False:
					{
						return false;
					}

				case TypePrefixes.Float:
					{
						return reader.ValueFloat;
					}

				case TypePrefixes.Double:
					{
						return reader.ValueDouble;
					}

				case TypePrefixes.Nil:
					{
						return null;
					}

				// Raw data comes back as a byte[] of reader.Length bytes, with no text decoding.
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				case TypePrefixes.FixRaw:
					{
						byte[] arr = new byte[reader.Length];
						reader.ReadValueRaw(arr, 0, arr.Length);
						return arr;
					}

				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				case TypePrefixes.FixArray:
					{
						object[] result = new object[reader.Length];
						for (int i = 0; i < result.Length; i++)
						{
							result[i] = this.Unpack(reader);
						}
						return result;
					}

				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				case TypePrefixes.FixMap:
					{
						// Keys use Dictionary's default equality, so byte[] keys match only by
						// reference, while a repeated boxed value key, such as two integer 1 keys,
						// makes Add throw ArgumentException.
						IDictionary<object, object> result = new Dictionary<object, object>((int)reader.Length);
						int count = (int)reader.Length;
						for (int i = 0; i < count; i++)
						{
							var key = this.Unpack(reader);
							var value = this.Unpack(reader);
							result.Add(key, value);
						}
						return result;
					}

				default:
					{
						throw new FormatException();
					}
			}
		}

		static Type KeyValuePairDefinitionType;
	}
}
