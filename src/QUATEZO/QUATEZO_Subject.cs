/*
 * Keeps a list of observers, links each one to this subject when it is added, and relays Start and
 * Update to every observer in list order.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using System.Windows.Forms;


namespace QUATEZO
{
    //Este el "subject" del patron
    public class QUATEZO_Subject
    {
        /// <summary>
        /// Not initialized here, so it must be assigned before AddObserver, Start or Update are
        /// called.
        /// </summary>
        public List<QUATEZOObserver> views;

        public void AddObserver(QUATEZOObserver view)
        {
            view.SetControler(this);
            views.Add(view);
        }

        public void Start ()
        {
            foreach (QUATEZOObserver c in views)
            {
                c.Start();
            }
        }

        public void Update ()
        {
            foreach (QUATEZOObserver c in views)
            {
                c.Update();
            }
        }
    }
}
