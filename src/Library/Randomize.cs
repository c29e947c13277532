/*
 * Picks a random integer from 1 to Max-1 and formats it with UIMath.DecToHex.
 */
using System;

namespace Library
{
	public class Randomize	{
		public static string calHex(int Max) {
			Random gen = new Random();
			int rand = gen.Next(1,Max);
			int length = Convert.ToInt32(Math.Floor(Math.Log10(Max)));
			string hex = UIMath.DecToHex(rand,length);
			return hex;
		}
	}
}
