using UnityEngine;
using System.IO;
using System.Xml.Linq;

/// <summary>
/// Reads and writes the XML data files: application resources are TextAssets in Resources (path without
/// extension), persistent files live in Application.persistentDataPath.
/// </summary>
public class XMLParser {

	public enum FileLocation {
		ApplicationResource,
		PersistantResource
	}

	// The flag marks the game's own save files (.dat); they are kept as plain XML.
	public static XDocument ParseXML(string fileName, FileLocation location, bool isSaveFile)
	{
		if (location == FileLocation.PersistantResource)
		{
			string path = Path.Combine(Application.persistentDataPath, fileName);
			return File.Exists(path) ? XDocument.Load(path) : null;
		}
		TextAsset asset = Resources.Load(fileName) as TextAsset;
		return asset != null ? XDocument.Parse(asset.text) : null;
	}

	public static void SaveXML(XDocument xdoc, string fileName, bool isSaveFile)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		xdoc.Save(Path.Combine(Application.persistentDataPath, fileName));
	}

	public static bool fileExists(string fileName, FileLocation location)
	{
		if (location == FileLocation.PersistantResource)
			return File.Exists(Path.Combine(Application.persistentDataPath, fileName));
		return Resources.Load(fileName) != null;
	}
}
