/*
 * Writes a GameDocument to an XML file and reads it back with XmlSerializer, caching one
 * serializer per DocumentType string. Save and Open never throw to the caller: each catches every
 * exception and stores it in LastSaveException or LastLoadException, clearing it on success. Load
 * keeps the opened document as CurrentDocument. Replacing CurrentDocument through its setter first
 * asks the SaveCurrentGameDocument delegate whether to save the old one.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The SaveGameDocument event arguments.
/// </summary>
public class SaveGameDocumentEventArgs
{
	public readonly GameDocument Document;
	
	public SaveGameDocumentEventArgs(GameDocument document)
	{
		Document = document;
	}
}

/// <summary>
/// Use this class to save and load GameDocument instances.
/// </summary>
public class DocumentManager
{
	/// <summary>
	/// Keeps references to all XmlSerializers that
	/// have been used.  This improves performance
	/// of the DocumentManager versus re-initializing
	/// the serializer everytime.
	/// </summary>
	private static Hashtable serializers = new Hashtable();
	
	/// <summary>
	/// The exception that was thrown during
	/// the last Load event.
	/// </summary>
	private static Exception lastLoadException;
	
	/// <summary>
	/// The exception that was thrown during
	/// the last Save event.
	/// </summary>
	private static Exception lastSaveException;
	
	private static GameDocument currentDocument;
	private static string currentFilePath;
	
	/// <summary>
	/// Called with typeof(DocumentManager) as sender; a true result saves the outgoing document
	/// before it is replaced.
	/// </summary>
	public static SaveGameDocumentHandler SaveCurrentGameDocument;
	
	public static Exception LastLoadException
	{
		get {return lastLoadException;}
	}
	
	public static Exception LastSaveException
	{
		get{return lastSaveException;}
	}
	
	public static GameDocument CurrentDocument
	{
		get
		{
			return currentDocument;
		}
		set
		{
			//Suggest to save the current document
			//before loading a new one
			if(value != currentDocument)
			{
				// Setting the same document again skips the prompt; setting null still offers to
				// save the old one before clearing it.
				if(currentDocument != null &&
				SaveCurrentGameDocument != null)
				{
					bool saveDoc = SaveCurrentGameDocument(typeof(DocumentManager), new SaveGameDocumentEventArgs(currentDocument));
					
					if(saveDoc)
					{
						Save(currentDocument);
					}
				}
				
				currentDocument = value;
			}
		}
	}
	
	/// <summary>
	/// Save mostly as a wrapper to the essential save method.
	/// This often needs to be called when calling
	/// Load commands with the this or
	/// the DocumentManager instances.
	/// 
	/// This will save the GameDocument instance to the *currently*
	/// loaded document.  DO NOT call this if you have not first
	/// called a Load or Save on a document!
	/// 
	/// If the current document is null, then this method
	/// does not save the data.
	/// </summary>
	public static void Save()
	{
		if(currentDocument != null)
		{
			Save(currentDocument);
		}
	}
	
	/// <summary>
	/// Save game document.
	/// If the current file path is not set, this method does not
	/// save the game data.  The current file path is used for
	/// saving the data.
	/// </summary>
	/// <param name='document'>
	/// The GameDocument to save.
	/// </param>
	public static void Save(GameDocument document)
	{
		// Nothing is written unless currentFilePath has text, and no error is recorded in that
		// case.
		if(currentFilePath != null && currentFilePath.Length > 0)
		{
			Save(document, currentFilePath);
		}
	}
	
	/// <summary>
	/// Save the specified GameDocument instance to the provide
	/// file path.  If the document or filePath is null,
	/// this method does not save the game data.
	/// </summary>
	/// <param name='document'>
	/// The GameDocument to save.
	/// </param>
	/// <param name='filePath'>
	/// The file path to save the GameDocument to.
	/// </param>
	public static void Save(GameDocument document, string filePath)
	{		
		try
		{
			//Check the document
			if(document == null)
			{
				throw new ArgumentNullException("document",
				"Cannot be null");
			}
			
			//Check the file path
			if(filePath == null || filePath.Length == 0)
			{
				throw new ArgumentNullException("filePath",
				"Cannot be null or empty");
			}
			
			//Setup the serializer
			XmlSerializer serializer =
			(XmlSerializer) serializers[document.DocumentType];
			
			// The serializer is built with the types of the first document seen for each
			// DocumentType; later documents of that type reuse it.
			if(serializer == null)
			{
				serializer = new XmlSerializer(typeof(GameDocument),
				document.TypesToSerialize);
				
				serializers[document.DocumentType] = serializer;
			}
			
			//Open the filestream and save the game data		
			using(TextWriter writer = new StreamWriter(filePath))
			{
				// StreamWriter creates the file at filePath or overwrites it.
				serializer.Serialize(writer, document);
				writer.Close();
			}
			
			//Clear the last exception
			lastSaveException = null;
			currentFilePath = filePath;
		}
		catch(Exception ex)
		{
			// Any failure, including the argument checks above, ends here, so callers must read
			// LastSaveException to learn that nothing was saved.
			lastSaveException = ex;
		}
	}
	
	public static void Load(Type[] typesToDeserialize)
	{
		if(currentFilePath != null)
		{
			Load(currentFilePath, typesToDeserialize);
		}
	}
	
	public static void Load(string filePath,
	Type[] typesToDeserialize)
	{
		// Assigns the field directly, so the save prompt in the CurrentDocument setter is skipped;
		// a failed open leaves CurrentDocument null.
		currentDocument = Open(filePath, typesToDeserialize);
		currentFilePath = filePath;
	}
	
	/// <summary>
	/// Loads the specified document from the provide file path.
	/// If the filePath parameter is null, this method returns
	/// a null value.  The document file path is only used if the
	/// filePath parameter is valid.
	/// </summary>
	/// <returns>
	/// The GameDocument instance, null if one cannot be returned.
	/// </returns>
	/// <param name='filePath'>
	/// The file path of the file to load.
	/// </param>
	public static GameDocument Open(string filePath,
	Type[] typesToDeserialize)
	{
		GameDocument document = null;
		
		try
		{
			//Validate path
			if(filePath == null || filePath.Length == 0)
			{
				throw new ArgumentNullException("filePath",
				"Cannot be null");
			}
			
			//Does the path exist??
			if(!File.Exists(filePath))
			{
				throw new FileNotFoundException(filePath);
			}
			
			// The file is read twice: first into an XmlDocument only to find the DocumentType
			// text, then again by the serializer.
			XmlDocument xmlDoc = new XmlDocument();
			
			//Open a text reader to get the document type
			XmlTextReader reader = new XmlTextReader(filePath);
			// With a null resolver no external resources, such as a referenced DTD, are fetched
			// while parsing.
			reader.XmlResolver = null;
			xmlDoc.Load(reader);
			reader.Close();
			
			// The first element named DocumentType in document order is used, at any depth.
			XmlNode documentTypeNode = xmlDoc.SelectSingleNode(
			"descendant::*[name()='DocumentType']");
			
			if(documentTypeNode == null)
			{
				throw new ApplicationException(filePath +
				"does not appear to be a valid GameDocument.");
			}
			
			string documentType = documentTypeNode.InnerText;
			
			//Open serializer
			XmlSerializer serializer =
			(XmlSerializer) serializers[documentType];
			
			if(serializer == null)
			{
				// The extra types tell the serializer which additional classes may appear in the
				// XML beside GameDocument.
				serializer = new XmlSerializer(typeof(GameDocument),
				typesToDeserialize);
				
				serializers[documentType] = serializer;
			}
			
			//Open the file in a binary stream and load
			using(FileStream fstream = File.Open(filePath, FileMode.Open,
			FileAccess.Read))
			{
				document = (GameDocument) serializer.Deserialize(
				fstream);
				
				fstream.Close();
			}
			
			//Clear the last exception
			lastLoadException = null;
		}
		catch(Exception ex)
		{
			lastLoadException = ex;
		}
		
		return document;
	}
}
