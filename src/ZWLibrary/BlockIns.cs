/*
 * Describes a block reference by name and position. It opens the entity from the active document's
 * database on each ToString call, and gives an empty string for anything that is not a block
 * reference.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;


namespace ZWLibrary
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Umozliwia pobranie nazwy i polozenia bloku
    /// </summary>
    public class BlockIns
    {
        private ObjectId _id;

        //----------------------------------------------------------
        public BlockIns(ObjectId id)
        {
            // Only the id is stored, so ToString reads the entity's state at the moment it is
            // called.
            _id = id;
        }
        //----------------------------------------------------------
        public override string ToString()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            string output = "";
            // The transaction only reads and is never committed, so disposing it makes no change
            // to the drawing.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity ent = tr.GetObject(_id, OpenMode.ForRead) as Entity;
                // When the id is not an Entity, the "as" cast gives null and the output stays
                // empty.
                if (ent != null)
                {
                    if (ent is BlockReference)
                    {
                        using (BlockReference br = (BlockReference)ent)
                        {
                            // Gives "Block: Name: X", a newline, "Position: " followed by the
                            // point, and a closing newline.
                            output = "Block: Name: " + br.Name;
                            output += "\n";
                            output += "Position: " + br.Position.ToString();
                            output += "\n";
                        }
                    }
                }
            }
            return output;
        }
    }
}
