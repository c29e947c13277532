/*
 * Test helper that builds entities, blocks and groups in its own document and makes that document
 * the active one. It also feeds scripted prompt answers through standard input. Each adding method
 * opens its own transaction and commits before returning, so every object it returns is already in
 * the database and has a handle and ObjectId. Handles turns objects into the space-separated text
 * that Type queues as input. All reads back what the code under test created in the current space.
 */
using System;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo.Tests
{
    /// <summary>Builds a drawing in the active document, and types answers at its prompts.</summary>
    public class Drawing
    {
        /// <summary>
        /// Each Drawing owns one document, and Db always reads that document's database.
        /// </summary>
        public readonly Document Doc = new Document();
        public Database Db => Doc.Database;

        public Drawing()
        {
            // Making this document active lets code that asks for the active document's database
            // or editor work on this drawing.
            Application.DocumentManager.MdiActiveDocument = Doc;
        }

        public static void Type(params string[] lines)
        {
            // Replaces standard input with the lines joined by newlines plus a trailing newline,
            // so each answer ends its own prompt read; Type("A", "B") queues "A\nB\n". Any input
            // still unread from an earlier call is discarded.
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        }

        public T Add<T>(T entity) where T : Entity
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                // Entities go into whichever space is current, opened for write inside this
                // transaction.
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(entity);
                // Registering the entity with the transaction before Commit makes it
                // database-resident, so its Handle and ObjectId are valid once Add returns.
                tr.AddNewlyCreatedDBObject(entity, true);
                tr.Commit();
            }
            return entity;
        }

        public Polyline Polyline(string layer, bool closed, params double[] xy)
        {
            Polyline poly = new Polyline { Layer = layer, Closed = closed };
            // xy holds flat x,y pairs, so its length must be even: vertex i/2 takes xy[i] and
            // xy[i+1], with zero bulge and widths. For example, 0,0,10,0 gives a two-vertex line
            // of length 10.
            for (int i = 0; i < xy.Length; i += 2) poly.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return Add(poly);
        }

        public BlockReference Block(string name, Point3d position, params string[] tagsAndTexts)
        {
            BlockReference block;
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTable table = (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForWrite);
                // An existing definition is reused by name and otherwise an empty one is added, so
                // repeated calls with one name share a definition.
                ObjectId definition = table.Has(name) ? table[name] : table.Add(new BlockTableRecord { Name = name });
                tr.Commit();
                block = Add(new BlockReference(position, definition));
            }
            for (int i = 0; i < tagsAndTexts.Length; i += 2)
                block.AttributeCollection.AppendAttribute(new AttributeReference { Tag = tagsAndTexts[i], TextString = tagsAndTexts[i + 1] });
            return block;
        }

        public Group Group(string name, params Entity[] members)
        {
            Group group = new Group(name, true);
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                ((DBDictionary)tr.GetObject(Db.GroupDictionaryId, OpenMode.ForWrite)).SetAt(name, group);
                tr.Commit();
            }
            // Members are appended by ObjectId after the group is stored in the dictionary, so
            // they must already be in the database, as entities from Add are.
            foreach (Entity member in members) group.Append(member.ObjectId);
            return group;
        }

        /// <summary>Points until the next handle is the one asked for.</summary>
        public void SkipTo(long handle)
        {
            // Adds origin points until the last one's handle reaches handle - 1, so the next
            // object added takes the requested handle; SkipTo(0x2A) stops once a point gets 0x29.
            // At least one point is always added.
            while (Add(new DBPoint(new Point3d())).Handle.Value < handle - 1) { }
        }

        public T[] All<T>() where T : Entity
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForRead);
                // ToArray runs inside the transaction, so every object is opened before the
                // transaction is disposed; only entities of type T are kept.
                return space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        public static string Handles(params DBObject[] objects)
        {
            // Handle text is hexadecimal and space-joined, the form the prompts read as typed
            // handles.
            return string.Join(" ", objects.Select(o => o.Handle.ToString()));
        }
    }
}
