/*
 * Caches integer and boolean settings in memory on top of PlayerPrefs. Get reads through to
 * PlayerPrefs once per key and keeps the value. Set only changes the cache and records the key,
 * and nothing reaches PlayerPrefs until Flush writes the recorded keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitato
{
	public static class Prefs
	{
		[System.NonSerialized]
		static Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		[System.NonSerialized]
		static Dictionary<string, int> _ints = new Dictionary<string, int>();
		[System.NonSerialized]
		static List<string> _updated_keys = new List<string>();

		public static int Get(string name, int defaultValue)
		{
			if (!_ints.ContainsKey(name)) _ints[name] = PlayerPrefs.GetInt(name, defaultValue);
			return _ints[name];
		}

		public static void Set(string name, int value)
		{
			AddKey(name);
			_ints[name] = value;
		}

		public static bool Get(string name, bool defaultValue)
		{
			// Booleans are stored as ints, and only a stored 1 reads as true.
			if (!_bools.ContainsKey(name))
			{
				if (PlayerPrefs.HasKey(name))
					_bools[name] = PlayerPrefs.GetInt(name) == 1;
				else
					_bools[name] = defaultValue;
			}
			return _bools[name];
		}

		public static void Set(string name, bool value)
		{
			AddKey(name);
			_bools[name] = value;
		}

		private static void AddKey(string key)
		{
			if (!_updated_keys.Contains(key))
				_updated_keys.Add(key);
		}

		/// <summary>
		/// Wipes the cache, the pending keys and every PlayerPrefs entry, including keys this class
		/// never touched.
		/// </summary>
		public static void Clear()
		{
			_updated_keys.Clear();
			_ints.Clear();
			_bools.Clear();
			PlayerPrefs.DeleteAll();
		}

		public static void Flush()
		{
			foreach (string key in _updated_keys)
			{
				if (_ints.ContainsKey(key)) PlayerPrefs.SetInt(key, _ints[key]);
				// A key set through both overloads is written twice, with the bool value written
				// last.
				if (_bools.ContainsKey(key)) PlayerPrefs.SetInt(key, !_bools[key] ? 0 : 1);
			}
			_updated_keys.Clear();
		}
	}
}
