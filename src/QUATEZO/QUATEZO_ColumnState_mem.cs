/*
 * Keeps one static column collection for the whole process; IsInitialized stays false until a
 * non-empty collection has been saved.
 */
using System.Windows.Forms;

namespace QUATEZO
{
	public class QUATEZO_ColumnState_mem
	{

		private  static DataGridViewColumnCollection _columns;
		public static void Save(DataGridViewColumnCollection columns) {
		 _columns = columns;
		}
		internal static bool IsInitialized()	{
			if(_columns==null) { return false; }
			if(_columns.Count == 0) { return false; }
			return true;
		}
		internal static DataGridViewColumnCollection Get() {
			return _columns;
		}

	}
}
