/*
 * Reads and writes lists through Unity's JsonUtility, which cannot take a bare JSON array, by
 * wrapping the items in JsonWrapper; helpers also load from Resources and save to files or
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class JsonWrapper<T>
{
	[SerializeField]
	private List<T> m_Data = new List<T>();

	public List<T> Data
	{
		get
		{
			return m_Data;
		}
	}

	public void Add(T item)
	{
		m_Data.Add(item);
	}

	public T[] ToArray()
	{
		return m_Data.ToArray();
	}
}

public class JsonHelper
{
	/// <summary>
	/// Exam: string json = File.ReadAllText(path);
	/// </summary>
	public static List<T> ToList<T>(string json)
	{
		JsonWrapper<T> wrapper = JsonUtility.FromJson<JsonWrapper<T>>(json);
		return wrapper.Data;
	}

	public static T[] ToArray<T>(string json)
	{
		JsonWrapper<T> wrapper = JsonUtility.FromJson<JsonWrapper<T>>(json);
		return wrapper.Data.ToArray();
	}

	public static JsonWrapper<T> Wrapper<T>(string json)
	{
		return JsonUtility.FromJson<JsonWrapper<T>>(json);
	}

	/// <summary>
	/// Load from resource
	/// </summary>
	public static List<T> Load<T>(string pathJsonFile)
	{
		var jsonFile = Resources.Load<TextAsset>(pathJsonFile);
		if (jsonFile != null)
			return ToList<T>(jsonFile.text);

		// A missing resource gives null instead of an empty list, so callers must check.
		return null;
	}

	public static T FromJson<T>(string json)
	{
		return JsonUtility.FromJson<T>(json);
	}

	public static string ToJson(object obj)
	{
		// The true flag pretty-prints the output.
		return JsonUtility.ToJson(obj, true);
	}

	public static void SaveToFile(string json, string pathSave)
	{
		System.IO.File.WriteAllText(pathSave, json);
	}

	public static void SaveToPrefs(string json, string keySave)
	{
		PlayerPrefs.SetString(keySave, json);
		PlayerPrefs.Save();
	}
}
