/*
 * Wraps one ObjectId, given directly or looked up in the active document from a hex handle string.
 * A failed lookup is silent and leaves the id unset.
 */
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Struktura udostepniajaca jeden ObjectId
    /// </summary>
    public class ZWObjectId
    {
        private ObjectId _id;
        //----------------------------------------------------------
        public ZWObjectId(ObjectId id)
        {
            _id = id;
        }
        public ZWObjectId(string handle)
        {
            Database database = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            try
            {
                using (Transaction tr = database.TransactionManager.StartTransaction())
                {
                    // The handle text is parsed as base 16. For example, "1F" gives 31.
                    Handle nHandle = new Handle(System.Convert.ToInt64(handle, 16));
                    // false means no id is created for a handle that is not in the database.
                    _id = database.GetObjectId(false, nHandle, 0);
                    tr.Commit();
                }               
            }
            catch (System.Exception) { }
        }
        //----------------------------------------------------------
        public ObjectId Id()
        {
            // After a failed lookup this is the default ObjectId, so callers should check it
            // before use.
            return _id;
        }
    }
}
