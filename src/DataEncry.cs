using System;
using UnityEngine;

/// <summary>
/// Masks values: in memory with a key made at start, and in PlayerPrefs with a key made from the
/// pref's name, so that neither holds the plain number.
/// </summary>
public class DataEncry
{
	static int m_MemoryKey = new System.Random().Next(1, int.MaxValue);

	public static int IntEncry(int value)
	{
		return value ^ m_MemoryKey;
	}

	public static int IntDecry(int value)
	{
		return value ^ m_MemoryKey;
	}

	static int PrefsKey(string key)
	{
		// FNV-1a, the same on every start.
		uint hash = 2166136261;
		foreach (char c in key)
		{
			hash = (hash ^ c) * 16777619;
		}
		return (int)(hash ^ 0x5A3C96E1);
	}

	public static int PrefsIntGet(string key, int defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		return PlayerPrefs.GetInt(key) ^ PrefsKey(key);
	}

	public static void PrefsIntSet(string key, int value)
	{
		PlayerPrefs.SetInt(key, value ^ PrefsKey(key));
	}

	public static float PrefsFloatGet(string key, float defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		return BitConverter.Int32BitsToSingle(PlayerPrefs.GetInt(key) ^ PrefsKey(key));
	}

	public static void PrefsFloatSet(string key, float value)
	{
		PlayerPrefs.SetInt(key, BitConverter.SingleToInt32Bits(value) ^ PrefsKey(key));
	}
}
