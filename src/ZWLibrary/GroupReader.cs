using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    /// <summary>
    /// Umozliwia uczytanie grup do jakich nalezy Entity
    /// </summary>
    public class GroupReader
    {
        /// <summary>
        /// Returns the groups that contain Ent. Groups are found through the persistent reactors of
        /// the entity, and other reactor types are skipped.
        /// </summary>
        public static ObjectIdCollection GetGroups(Entity Ent,Transaction trans)
        {
            // Create a variable to store the list of group identifiers
            ObjectIdCollection ptrGr = new ObjectIdCollection();

            // Get the existing groups in which the selected entity participates
            ObjectIdCollection ptrGrIDs = Ent.GetPersistentReactorIds();
            // An entity with no reactors gives an empty collection, never null.
            if (ptrGrIDs == null)
                return ptrGr;

            foreach (ObjectId ptr in ptrGrIDs) // Step through the list, looking for groups
            {
                // Open each object as DBObject and test the type
                DBObject dbObj = trans.GetObject(ptr, OpenMode.ForRead);

                // Each reactor is opened with trans, so it must be an active transaction on the
                // database of Ent.
                if (dbObj is Group)
                {
                    // Add the safely cast object to our list of groups
                    Group group = dbObj as Group;
                    ptrGr.Add(group.ObjectId);
                }
            }
            return ptrGr;
        }
    }
}
