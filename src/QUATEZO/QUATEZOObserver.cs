/*
 * Abstract observer that holds the QUATEZO_Subject given to SetControler; subclasses implement
 * Start and Update.
 */
using System.Windows.Forms;

namespace QUATEZO
{
	public abstract class QUATEZOObserver
	{
		protected QUATEZO_Subject _kontroler;
		public abstract void Start();
		public abstract void Update();

		public void SetControler(QUATEZO_Subject kontroler) {
			this._kontroler = kontroler;
		}
	}
}
