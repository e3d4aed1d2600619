/*
 * Enums for JSON settings and token kinds; most members are given explicit numbers.
 */
using System;

namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default = 0,
		AllowNonPublicDefaultConstructor = 1,
	}

	/// <summary>
	/// IgnoreAndPopulate combines Ignore (1) and Populate (2) into 3, and Include is the zero flag.
	/// </summary>
	[Flags]
	public enum DefaultValueHandling
	{
		Include = 0,
		Ignore = 1,
		Populate = 2,
		IgnoreAndPopulate = Ignore | Populate,
	}

	public enum Formatting
	{
		None = 0,
		Indented = 1,
	}

	public enum JsonToken
	{
		None = 0,
		StartObject = 1,
		StartArray = 2,
		StartConstructor = 3,
		PropertyName = 4,
		Comment = 5,
		Raw = 6,
		Integer = 7,
		Float = 8,
		String = 9,
		Boolean = 10,
		Null = 11,
		Undefined = 12,
		EndObject = 13,
		EndArray = 14,
		EndConstructor = 15,
		Date = 16,
		Bytes = 17,
	}
}
