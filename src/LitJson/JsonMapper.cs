/*
 * Shared LitJson mapping types: member metadata, typed and untyped exporter and importer
 * delegates, a wrapper factory and a Condition enum.
 */
using System;
using System.Reflection;


namespace LitJson
{
	/// <summary>
	/// Describes one reflected member, with IsField telling a field from a property.
	/// </summary>
	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}


	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	internal delegate void ExporterFunc(object obj, JsonWriter writer);

	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	internal delegate object ImporterFunc(object input);

	public delegate IJsonWrapper WrapperFactory();


	internal enum Condition : int {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
