/*
 * Wraps Unity PlayerPrefs with dispatch on the runtime type of boxed values. Save writes an int,
 * float or string and flushes to disk each time; any other type throws PlayerPrefsException. Load
 * returns null for a missing key, otherwise the value read as the requested type. Remove and
 * RemoveAll report success as a bool.
 */
using UnityEngine;
using System;

public class PlayerPrefsHelper
{	
	public static object Save(string key, object value)
	{
		if(value.GetType() == typeof(int))
		{
			PlayerPrefs.SetInt(key, (int)value);
			PlayerPrefs.Save();
			return value;
		}
		
		if(value.GetType() == typeof(float))
		{
			PlayerPrefs.SetFloat(key, (float)value);
			PlayerPrefs.Save();
			return value;
		}
		
		if(value.GetType() == typeof(string))
		{
			PlayerPrefs.SetString(key, (string)value);
			PlayerPrefs.Save();
			return value;
		}
		
		throw new PlayerPrefsException("Invalid type \"" + value.GetType());
	}
	
	public static object Load(string key, Type type)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			return null;
		}

		// For a requested type other than int, float, their nullable forms, or string, the boxed
		// int 0 is returned.
		object loaded = 0;
		if(type == typeof(int) || type == typeof(int?))
		{
			loaded = PlayerPrefs.GetInt(key);
		}

		if(type == typeof(float) || type == typeof(float?))
		{
			loaded = PlayerPrefs.GetFloat(key);
		}
		
		if(type == typeof(string))
		{
			loaded = PlayerPrefs.GetString(key);
		}

		return loaded;
	}
	
	public static bool Remove(string key)
	{
		try
		{
			// A PlayerPrefsException is logged and reported as false; other exceptions propagate.
			PlayerPrefs.DeleteKey(key);
			return true;
		}
		catch(PlayerPrefsException ex)
		{
			Debug.Log(ex.Message);
			return false;
		}
	}
	
	public static bool RemoveAll()
	{
		try
		{
			PlayerPrefs.DeleteAll();
			return true;
		}
		catch(PlayerPrefsException ex)
		{
			Debug.Log(ex.Message);
			return false;
		}
	}
}
