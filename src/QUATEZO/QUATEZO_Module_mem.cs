/*
 * Holds a process-wide disabled flag for the module. Initialize reads it from a user environment
 * variable and Terminate writes it back, so the choice carries over to the next session.
 */
using System;

namespace QUATEZO
{
	class QUATEZO_Module_mem
	{

		private static bool _isDisabled = false;

		private static string DISABLED_MEM_NAME = "ZWGeo_Module_disabled";
		private static string DISABLED_MEM_SIGN = "+";

		public static void Initialize()
		{
			_isDisabled = false;

			string mem       = Environment.GetEnvironmentVariable(
							DISABLED_MEM_NAME, 
							EnvironmentVariableTarget.User);

			// Only the exact value "+" marks the module as disabled; a missing value or any other
			// value leaves it enabled.
			if (!string.IsNullOrEmpty(mem) && mem.Equals(DISABLED_MEM_SIGN))
				_isDisabled = true;
		}

		public static void Terminate()
		{

			string mem = "";
			// Setting the variable to an empty string removes it from the user environment while
			// the module is enabled.
			if (_isDisabled) mem = DISABLED_MEM_SIGN;

			Environment.SetEnvironmentVariable(
						DISABLED_MEM_NAME, 
						mem, 
						EnvironmentVariableTarget.User);
		}

		public static bool IsDisabled
		{ 
			get { return _isDisabled; } 
		}

		internal static void Disable()
		{
			_isDisabled = true;
		}
		internal static void Enable()
		{
			_isDisabled = false;
		}

	}
}
