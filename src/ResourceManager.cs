/*
 * Loads text either from bundled Resources or from files under the app's persistent data folder,
 * and converts it to and from JSON with Newtonsoft.Json. DeserializeFromTextFile picks the source,
 * logs and returns default(T) when no text is found, and otherwise passes the text to
 * DeserializeFromBuffer.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

public class ResourceManager {
	//Loads a text file from /Resources folder.
	//Important: use standard '/' forward slash so this is portable to all platforms.
	public static string LoadTextFromResources(string filePath)
	{
		string text = null;
		
		//Load and create a string using Resources API
		Object textData = Resources.Load(filePath, typeof(TextAsset));
		// Resources.Load returns null for a missing asset, and then null is returned.
		if(textData != null)
		{
			TextReader reader = new StringReader(((TextAsset)textData).text);
			text = reader.ReadToEnd();
		}
		
		return text;
	}
	
	//Important: use standard '/' forward slash so this is portable to all platforms.
	public static string LoadTextFromFile(string filePath)
	{
		string text = null;
		
		// The path is taken relative to the persistent data folder and joined with '/'.
		string pathToUse = Application.persistentDataPath + "/" + filePath;
		
		// A missing file yields null.
		if(File.Exists (pathToUse))
		{
			//Load and create a string from the server-transferred file
			TextReader reader = new StreamReader(pathToUse);
			text = reader.ReadToEnd();
			reader.Close();
		}
		
		return text;
	}
	
	public static T DeserializeFromTextFile<T>(string path, bool resource = true){
		
		T deserializedObject = default(T);
		string fileContent;
		
		if(resource)
			fileContent = LoadTextFromResources(path);
		else
			fileContent = LoadTextFromFile(path);
		
		if (fileContent == null){
			Debug.LogError("Can not find " + path + " file");
			// For reference types default(T) is null, so callers must check the result.
			return deserializedObject;
		}

		deserializedObject = DeserializeFromBuffer<T> (fileContent);
		
		return deserializedObject;
	}

	public static T DeserializeFromBuffer<T>(string content){
		
		// Malformed JSON makes JsonConvert throw, and nothing here catches it.
		T deserializedObject = JsonConvert.DeserializeObject<T> (content);
		
		return deserializedObject;
	}

	public static string SerializeFromObject(object content){
		
		// Writes indented, multi-line JSON.
		return JsonConvert.SerializeObject(content, Formatting.Indented);
	}

}
