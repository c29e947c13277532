/*
 * IsActive reads the ZWGeo2020 license anew on each call and returns true only for the active
 * state, not for expiring.
 */
namespace ZWGeo
{
	class ZWGeo_License
	{
		public static void Check()
		{
		}

		public static bool IsActive()
		{
			UserPC.LicenseReader lr = new UserPC.LicenseReader(new Aktywator.ZWGeo2020());
			lr.Check();

			License.LicenseStateComponent state = lr.GetState();
			if (state is License.ActiveState)
				return true;

			return false;
		}
	}
}
