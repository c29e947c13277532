/*
 * All instances share one static ZWGeo_Settings object, which the first construction creates from
 * the defaults. SetValues copies into that shared object, so every holder sees the change.
 */
namespace ZWGeo
{
	class ZWGeo_Current_Settings
	{
		private static ZWGeo_Settings _sets;

		public ZWGeo_Current_Settings()
		{
			if (!IsInitialized())
			{
				_sets = new ZWGeo_Settings();
				_sets.SetValues(new ZWGeo_Default_Settings());
			}
		}

		public void SetValues(ZWGeo_Settings sets)
		{
			_sets.SetValues(sets);
		}

		private bool IsInitialized()
		{
			if (_sets == null) return false;
			return true;
		}

		internal ZWGeo_Settings GetSettings() { return _sets; }
	}
}
