/*
 * Registers an object id: Join runs Init and then add whenever IsInitialized reports false.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace QUATEZO
{
	class EntityReactor
	{
		public static void Join(ObjectId id)
		{
			if (!IsInitialized())
			{
				Init();
				add(id);
			}
		}

		private static bool IsInitialized()
		{
			return false;
		}

		private static void Init()
		{
		}

		private static void add(ObjectId id)
		{
		}
	}
}
