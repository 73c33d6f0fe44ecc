/*
 * Wraps an arbitrary data object with a version string and a document type label, and keeps a
 * separate, duplicate-free list of types that callers build with AddType, RemoveType and
 * ClearTypes and read back as an array. The version, document type and data are public read-write
 * properties. The type list is marked XmlIgnore, so it is left out when the document itself is
 * serialized as XML.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

[XmlInclude(typeof(System.String))]
[XmlInclude(typeof(System.Object))]
public class GameDocument
{
	#region Fields

	private String version;
	private String documentType;
	private Object data;
	/// <summary>
	/// Private, and changed only through AddType, RemoveType and ClearTypes, so each Type appears
	/// at most once.
	/// </summary>
	private ArrayList typesToSerialize;

	#endregion

	#region Constructors

	public GameDocument() : this("1.0.0.0", "Game Document", null) { }
	public GameDocument(Object data) : this("1.0.0.0", "Game Document", data) { }
	public GameDocument(String version, String documentType) : this(version, documentType, null) { }

	public GameDocument(String version, String documentType, Object data)
	{
		this.Version = version;
		this.DocumentType = documentType;
		this.Data = data;

		typesToSerialize = new ArrayList();
	}
	#endregion

	#region Properties

	public String Version
	{
		get { return version; }
		set { version = value; }
	}

	public String DocumentType
	{
		get { return documentType; }
		set { documentType = value; }
	}

	public Object Data
	{
		get { return data; }
		set { data = value; }
	}
	
	[XmlIgnore]
	public Type[] TypesToSerialize
	{
		// Builds a new Type array on each read, so changing the returned array does not change the
		// list.
		get { return (Type[])typesToSerialize.ToArray(typeof(Type)); }
	}

	#endregion

	#region Methods
	
	public void AddType(System.Type type)
	{
		if (!typesToSerialize.Contains(type))
		{
			typesToSerialize.Add(type);
		}
	}

	public void RemoveType(System.Type type)
	{
		if (typesToSerialize.Contains(type))
		{
			typesToSerialize.Remove(type);
		}
	}

	public void ClearTypes()
	{
		typesToSerialize.Clear();
	}

	public bool ContainsType(System.Type type)
	{
		return typesToSerialize.Contains(type);
	}
	#endregion
}
