/*
 * Extension helpers for strings: cutting into fixed-size chunks, testing for zero length, and
 * reversing characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Library
{
	public static class UI_String
	{
		///STRING
		public static IEnumerable<string> Split(this string str, int length)
		{
			// Integer division drops a short tail: "abcde" with length 2 gives "ab" and "cd". A
			// length of 0 throws when the range is built.
			return Enumerable.Range(0, str.Length / length).
				Select(i => str.Substring(i * length, length));
		}
		public static bool IsEmpty(this string str) {
			if(str.Length==0) { return true; }
			return false;
		}

		public static string Reverse(this string str)
		{
			char[] c= str.ToCharArray();
			Array.Reverse(c);
			return new string(c);
		}


	}
}
