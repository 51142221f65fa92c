/*
 * Protected static helpers let subclasses keep a field in step with a PlayerPrefs entry through
 * PlayerPrefsHelper. _UpdateValue assigns the new value to the out parameter and writes it to
 * storage. _LoadValue reads the key and, when it is absent, first stores the default and then
 * returns it. Bools are kept as the ints 1 and 0.
 */
using UnityEngine;

public class DataSaverHelper
{
	protected static void _UpdateValue(string playerPrefsKey, out int? currentValue, int newValue)
	{
		currentValue = newValue;
		PlayerPrefsHelper.Save(playerPrefsKey, newValue);
	}

	protected static void _UpdateValue(string playerPrefsKey, out float? currentValue, float newValue)
	{
		currentValue = newValue;
		PlayerPrefsHelper.Save(playerPrefsKey, newValue);
	}

	protected static void _UpdateValue(string playerPrefsKey, out string currentValue, string newValue)
	{
		currentValue = newValue;
		PlayerPrefsHelper.Save(playerPrefsKey, newValue);
	}

	protected static void _UpdateValue(string playerPrefsKey, out bool? currentValue, bool newValue)
	{
		// Written as int 1 or 0 because PlayerPrefsHelper.Save accepts only int, float and string.
		currentValue = newValue;
		if(currentValue.Value)
		{
			PlayerPrefsHelper.Save(playerPrefsKey, 1);
		}
		else
		{
			PlayerPrefsHelper.Save(playerPrefsKey, 0);
		}
	}


	protected static int? _LoadValue(string playerPrefsKey, int? value, int defaultValue)
	{
		object rawValue = PlayerPrefsHelper.Load(playerPrefsKey, typeof(int));
		// Null means the key is absent; saving the default lets later loads find it.
		if(rawValue == null)
		{
			PlayerPrefsHelper.Save(playerPrefsKey, defaultValue);
			return defaultValue;
		}

		return (int?)rawValue;
	}

	protected static float? _LoadValue(string playerPrefsKey, float? value, float? defaultValue)
	{
		object rawValue = PlayerPrefsHelper.Load(playerPrefsKey, typeof(float));
		if(rawValue == null)
		{
			PlayerPrefsHelper.Save(playerPrefsKey, defaultValue);	
			return defaultValue;
		}

		return (float?)PlayerPrefsHelper.Load(playerPrefsKey, typeof(float));
	}

	protected static string _LoadValue(string playerPrefsKey, string value, string defaultValue)
	{
		object rawValue = PlayerPrefsHelper.Load(playerPrefsKey, typeof(string));
		if(rawValue == null)
		{
			PlayerPrefsHelper.Save (playerPrefsKey, defaultValue);
			return defaultValue;
		}

		return (string)PlayerPrefsHelper.Load(playerPrefsKey, typeof(string));
	}

	protected static bool? _LoadValue(string playerPrefsKey, bool? value, bool? defaultValue)
	{
		object rawValue = PlayerPrefsHelper.Load(playerPrefsKey, typeof(bool));
		if(rawValue == null)
		{
			PlayerPrefsHelper.Save(playerPrefsKey, (defaultValue.Value?1:0));	
			return defaultValue.Value;
		}

		// The stored int is read back; any value other than 1 yields false.
		int valueFromSave = (int)PlayerPrefsHelper.Load(playerPrefsKey, typeof(int));
		if(valueFromSave == 1)
			return true;

		return false;
	}

}
