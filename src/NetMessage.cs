/*
 * Turns a message into LiteNetLib bytes and back by reflection. Serialize and Deserialize walk the
 * public instance fields, and WriteValue and ReadValue branch on each field's declared type,
 * recursing into elements and nested objects. Nothing in the stream names a type, so both sides
 * must test types in the same order: enum, string, SongHash, array, List, primitive, then object.
 * Any difference in field set or order shifts every later read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LiteNetLib.Utils;
using StrikeCore;

/// <summary>
/// Base of every message and packet: its id, and its public fields written and read in the order
/// they are declared (numbers, flags, text, enums, song hashes, arrays, lists and nested objects
/// of these), so both ends of a connection that share these classes agree on the layout.
/// </summary>
public abstract class NetMessage
{
	/// <summary>
	/// A property, not a field, so Serialize never writes it.
	/// </summary>
	public abstract HandlerId Id { get; }

	public void Serialize(NetDataWriter writer)
	{
		WriteObject(writer, this);
	}

	public void Deserialize(NetDataReader reader)
	{
		ReadObject(reader, this);
	}

	private static FieldInfo[] Fields(Type type)
	{
		// GetFields promises no order, so fields are sorted by metadata token to give writer and
		// reader one sequence. Public fields inherited from base classes are included.
		return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
	}

	private static void WriteObject(NetDataWriter writer, object value)
	{
		// Uses the runtime type of value, while ReadObject fills an instance of the declared type.
		// A nested field must therefore hold exactly its declared type for both sides to line up.
		foreach (FieldInfo field in Fields(value.GetType()))
		{
			WriteValue(writer, field.FieldType, field.GetValue(value));
		}
	}

	private static void ReadObject(NetDataReader reader, object target)
	{
		foreach (FieldInfo field in Fields(target.GetType()))
		{
			field.SetValue(target, ReadValue(reader, field.FieldType));
		}
	}

	private static void WriteValue(NetDataWriter writer, Type type, object value)
	{
		// Enums are tested first and sent as Int32, because enums fail IsPrimitive and would
		// otherwise fall to the object branch.
		if (type.IsEnum)
		{
			writer.Put(Convert.ToInt32(value));
		}
		else if (type == typeof(string))
		{
			// A null string is written as empty, so it reads back as "" rather than null.
			writer.Put((string)value ?? string.Empty);
		}
		else if (type == typeof(SongHash))
		{
			writer.PutBytesWithLength(((SongHash)value).ToArray());
		}
		else if (type.IsArray)
		{
			// A null array is sent as count 0 and arrives as an empty array. Elements recurse with
			// the element type, so a string[] of {"a", null} arrives as {"a", ""}.
			Array array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
			writer.Put(array.Length);
			foreach (object item in array)
			{
				WriteValue(writer, type.GetElementType(), item);
			}
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList list = (IList)value;
			// Lists behave the same way: a null list writes count 0 and reads back as an empty
			// List.
			writer.Put(list?.Count ?? 0);
			foreach (object item in list ?? new object[0])
			{
				WriteValue(writer, type.GetGenericArguments()[0], item);
			}
		}
		else if (type.IsPrimitive)
		{
			WritePrimitive(writer, value);
		}
		else
		{
			// Nested objects get a presence flag, then their own fields; ReadValue reads that flag
			// at the same point.
			writer.Put(value != null);
			if (value != null)
			{
				WriteObject(writer, value);
			}
		}
	}

	private static void WritePrimitive(NetDataWriter writer, object value)
	{
		switch (value)
		{
			case bool b: writer.Put(b); break;
			case byte b: writer.Put(b); break;
			case short s: writer.Put(s); break;
			case ushort s: writer.Put(s); break;
			case int i: writer.Put(i); break;
			case uint i: writer.Put(i); break;
			case long l: writer.Put(l); break;
			case float f: writer.Put(f); break;
			case double d: writer.Put(d); break;
			// Primitives with no case here, such as char, sbyte or ulong, throw
			// NotSupportedException.
			default: throw new NotSupportedException(value.GetType().Name);
		}
	}

	private static object ReadValue(NetDataReader reader, Type type)
	{
		// Enum must come before the TypeCode switch, because GetTypeCode of an enum reports its
		// underlying type and would return a plain int.
		if (type.IsEnum)
		{
			return Enum.ToObject(type, reader.GetInt());
		}
		if (type == typeof(string))
		{
			return reader.GetString();
		}
		if (type == typeof(SongHash))
		{
			SongHash hash = default;
			hash.SetData(reader.GetBytesWithLength());
			return hash;
		}
		if (type.IsArray)
		{
			// The count comes straight from the stream; Array.CreateInstance throws on a negative
			// count.
			Array array = Array.CreateInstance(type.GetElementType(), reader.GetInt());
			for (int i = 0; i < array.Length; i++)
			{
				array.SetValue(ReadValue(reader, type.GetElementType()), i);
			}
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList list = (IList)Activator.CreateInstance(type);
			// Counts down from the stream's count, so a count of zero or less leaves the list
			// empty.
			for (int i = reader.GetInt(); i > 0; i--)
			{
				list.Add(ReadValue(reader, type.GetGenericArguments()[0]));
			}
			return list;
		}
		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Boolean: return reader.GetBool();
			case TypeCode.Byte: return reader.GetByte();
			case TypeCode.Int16: return reader.GetShort();
			case TypeCode.UInt16: return reader.GetUShort();
			case TypeCode.Int32: return reader.GetInt();
			case TypeCode.UInt32: return reader.GetUInt();
			case TypeCode.Int64: return reader.GetLong();
			case TypeCode.Single: return reader.GetFloat();
			case TypeCode.Double: return reader.GetDouble();
		}
		// Reads the presence flag that WriteValue wrote. Activator.CreateInstance needs a public
		// parameterless constructor, or a struct type.
		if (!reader.GetBool())
		{
			return null;
		}
		object value = Activator.CreateInstance(type);
		ReadObject(reader, value);
		return value;
	}
}
