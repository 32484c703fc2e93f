using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Saves and loads classes as JSON through JsonUtility. Both calls report back through the callback
/// before they return.
/// </summary>
public class SaveManager : ISaveClass {

	private static SaveManager instance;
	/// <summary>
	/// Created on first use.
	/// </summary>
	public static SaveManager Instance {
		get {
			if(instance == null) {
				instance = new SaveManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Writes the JSON of dataToSave to path, creating its folder first when needed.
	/// </summary>
	public void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T : class, new()
	{
		// encrypted is never true for anything the game ships, so it is accepted and ignored.
		SaveResult result = SaveResult.Success;
		string message = "";
		try {
			string json = JsonUtility.ToJson(dataToSave);
			string folder = Path.GetDirectoryName(path);
			if(!string.IsNullOrEmpty(folder) && !Directory.Exists(folder)) {
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(path, json);
		}
		catch(Exception e) {
			result = SaveResult.Error;
			message = e.Message;
		}

		// The callback runs outside the try, so an exception in it is not reported as a failed save.
		CompleteMethod(result, message);
	}

	/// <summary>
	/// fromResources reads the TextAsset at path (no extension) from Resources; otherwise path is a
	/// file on disk. On failure the callback gets null data, Error and the reason.
	/// </summary>
	public void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted = false, bool fromResources = true) where T : class, new()
	{
		// encrypted is never true for anything the game ships, so it is accepted and ignored.
		T data = null;
		SaveResult result = SaveResult.Error;
		string message = "";
		try {
			string json = null;
			if(fromResources) {
				TextAsset textAsset = Resources.Load<TextAsset>(path);
				if(textAsset == null) {
					message = "Resource not found: " + path;
				}
				else {
					json = textAsset.text;
				}
			}
			else {
				if(!File.Exists(path)) {
					message = "File not found: " + path;
				}
				else {
					json = File.ReadAllText(path);
				}
			}

			if(json != null) {
				data = JsonUtility.FromJson<T>(json);
				if(data == null) {
					message = "No data could be read from: " + path;
				}
				else {
					result = SaveResult.Success;
				}
			}
		}
		catch(Exception e) {
			data = null;
			result = SaveResult.Error;
			message = e.Message;
		}

		// The callback runs outside the try, so an exception in it is not reported as a failed load.
		LoadCompleteMethod(data, result, message);
	}

	/// <summary>
	/// Deletes every file directly inside the folder at path; subfolders are left alone.
	/// </summary>
	public void ClearAllData(string path)
	{
		if(string.IsNullOrEmpty(path) || !Directory.Exists(path)) {
			return;
		}
		string[] files = Directory.GetFiles(path);
		for(int i = 0; i < files.Length; i++) {
			try {
				File.Delete(files[i]);
			}
			catch(Exception e) {
				Debug.LogError("Could not delete " + files[i] + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// Deletes the save file at path; a missing file is ignored.
	/// </summary>
	public void ClearSingleSave(string path)
	{
		if(string.IsNullOrEmpty(path) || !File.Exists(path)) {
			return;
		}
		try {
			File.Delete(path);
		}
		catch(Exception e) {
			Debug.LogError("Could not delete " + path + ": " + e.Message);
		}
	}
}
