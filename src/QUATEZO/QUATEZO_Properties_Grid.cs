/*
 * Declares a PropertyGrid subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace QUATEZO
{
	public class QUATEZO_Properties_Grid : PropertyGrid
	{
	}
}
