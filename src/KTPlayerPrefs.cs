/*
 * Wraps Unity PlayerPrefs so that ints and longs are stored as text under a mangled key, while
 * strings pass straight through. The setters build the key with GetKey, write a "hash$value" text
 * and save at once. The getters rebuild the same key and parse the part after the '$'. A missing
 * or unparsable entry reads back as 0.
 */
using UnityEngine;

public static class KTPlayerPrefs
{
	public static void SetInt(string key, int val)
	{
		PlayerPrefs.SetString(GetKey(key), GetValue(val));
		PlayerPrefs.Save();
	}

	public static int GetInt(string key)
	{
		return GetActualValue(key);
	}

	public static void SetString(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
		PlayerPrefs.Save();
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetLong(string key, long val)
	{
		PlayerPrefs.SetString(GetKey(key), GetLongValue(val));
		PlayerPrefs.Save();
	}
	
	public static long GetLong(string key)
	{
		return GetActualLongValue(key);
	}
	
	public static void Reset()
	{
		// Deletes every PlayerPrefs entry, including ones not written through this class.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	private static int GetActualValue(string key)
	{
		string val = PlayerPrefs.GetString(GetKey(key));
		if (val != null) {
			// An absent key reads as an empty string, which splits into one part, so 0 is
			// returned. An int's hash is the int itself, so a stored 42 is "42$42" and yields 42.
			string[] tmpValues = val.Split(new char[] {'$'});
			if (tmpValues.Length > 1) {
				string storedVal = tmpValues[1];
				int actualVal = 0;
				int.TryParse(storedVal, out actualVal);
				return actualVal;
			}
			else {
				return 0;
			}
		}
		else {
			return 0;
		}
	}

	private static long GetActualLongValue(string key)
	{
		string val = PlayerPrefs.GetString(GetKey(key));
		if (val != null) {
			string[] tmpValues = val.Split(new char[] {'$'});
			if (tmpValues.Length > 1) {
				string storedVal = tmpValues[1];
				long actualVal = 0;
				long.TryParse(storedVal, out actualVal);
				return actualVal;
			}
			else {
				return 0;
			}
		}
		else {
			return 0;
		}
	}
	
	private static string GetKey(string key)
	{
		// The key gets its string hash as a prefix. SetString and GetString skip this, so string
		// values never share an entry with int or long values.
		return key.GetHashCode() + key;
	}
	
	private static string GetValue(int val)
	{
		return val.GetHashCode() + "$" + val;
	}

	private static string GetLongValue(long val)
	{
		return val.GetHashCode() + "$" + val;
	}
}
