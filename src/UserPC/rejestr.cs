/*
 * Static helpers for string values under HKEY_LOCAL_MACHINE. Read and Save throw
 * KeyNotFoundException for a missing subkey, and Append concatenates onto the existing value.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace UserPC
{
	class Rejestr
	{
		private Rejestr()
		{
		}

		public static string Read(string path, string val)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(path);
			if (key == null) throw new KeyNotFoundException(path);
			// A missing value name gives null, and a non-string value makes the cast throw.
			string s = (string)key.GetValue(val);

			return s;
		}

		public static void Save(string path, string key, string val)
		{
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, true);
			if (rk == null) throw new KeyNotFoundException(path);

			rk.SetValue(key, val);

			rk.Close();
		}

		public static void Append(string path, string key, string val)
		{
			string tmp = Read(path, key);
			string foo = tmp + val;

			Save(path, key, foo);
		}



	}
}
