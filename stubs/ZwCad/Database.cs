// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): an in-memory drawing database with handles, ids and transactions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(Database db, long handle) { Database = db; Handle = new Handle(handle); }
        public Database Database { get; }
        public Handle Handle { get; }
        public static ObjectId Null => new ObjectId();
        public bool IsValid => Database != null;

        /// <summary>Opens the object through the top transaction of its database.</summary>
        public DBObject GetObject(OpenMode mode) => Database.TransactionManager.TopTransaction.GetObject(this, mode);

        public bool Equals(ObjectId other) => Database == other.Database && Handle.Value == other.Handle.Value;
        public override bool Equals(object obj) => obj is ObjectId && Equals((ObjectId)obj);
        public override int GetHashCode() => Handle.Value.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => "(" + Handle + ")";
    }

    public class ObjectIdCollection : Collection<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids.ToList()) { }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = typeCode; Value = value; }
        public int TypeCode { get; }
        public object Value { get; }
    }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject obj) { DBObject = obj; }
        public DBObject DBObject { get; }
    }
    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject obj) : base(obj) { }
    }
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase => Application.DocumentManager.MdiActiveDocument.Database;
    }

    public class Database
    {
        private readonly Dictionary<long, DBObject> _objects = new Dictionary<long, DBObject>();
        private long _nextHandle = 1;

        /// <summary>
        /// Only a model space block, empty dimension and text style tables and a group dictionary
        /// are made here, whereas a new ZWCAD drawing already holds records such as the Standard
        /// text style.
        /// </summary>
        public Database()
        {
            TransactionManager = new TransactionManager();
            BlockTableId = Add(new BlockTable(), ObjectId.Null);
            BlockTableRecord modelSpace = new BlockTableRecord();
            modelSpace.Name = "*Model_Space";
            CurrentSpaceId = ((BlockTable)Get(BlockTableId)).Add(modelSpace);
            DimStyleTableId = Add(new DimStyleTable(), ObjectId.Null);
            TextStyleTableId = Add(new TextStyleTable(), ObjectId.Null);
            GroupDictionaryId = Add(new DBDictionary(), ObjectId.Null);
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId CurrentSpaceId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId GroupDictionaryId { get; }

        public event ObjectEventHandler ObjectModified;
        public event ObjectErasedEventHandler ObjectErased;

        public ObjectId GetObjectId(bool createIfNotFound, Handle handle, int identifier)
        {
            // The createIfNotFound and identifier arguments are ignored in this stub, and an
            // unknown handle always throws; in ZWCAD, createIfNotFound true yields an id for a
            // handle not yet in use.
            if (!_objects.ContainsKey(handle.Value)) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            return new ObjectId(this, handle.Value);
        }

        internal IEnumerable<DBObject> Objects => _objects.Values;

        internal ObjectId Add(DBObject obj, ObjectId owner)
        {
            ObjectId id = new ObjectId(this, _nextHandle++);
            _objects[id.Handle.Value] = obj;
            obj.ObjectId = id;
            obj.OwnerId = owner;
            return id;
        }

        internal DBObject Get(ObjectId id) => _objects[id.Handle.Value];

        internal DBObject Find(long handle)
        {
            DBObject obj;
            _objects.TryGetValue(handle, out obj);
            return obj;
        }

        internal void RaiseModified(DBObject obj) => ObjectModified?.Invoke(this, new ObjectEventArgs(obj));
        internal void RaiseErased(DBObject obj) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(obj));
    }

    public class TransactionManager
    {
        private readonly List<Transaction> _open = new List<Transaction>();

        public Transaction StartTransaction()
        {
            Transaction tr = new Transaction(this);
            _open.Add(tr);
            return tr;
        }
        public int NumberOfActiveTransactions => _open.Count;
        public Transaction TopTransaction => _open.LastOrDefault();

        internal void End(Transaction tr) => _open.Remove(tr);
    }

    /// <summary>
    /// Objects opened for write raise ObjectModified once the transaction has been committed and
    /// has ended; an uncommitted transaction undoes nothing.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager _manager;
        private readonly List<DBObject> _written = new List<DBObject>();
        private readonly List<DBObject> _created = new List<DBObject>();
        private bool _ended;

        internal Transaction(TransactionManager manager) { _manager = manager; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            // Erased objects are returned here too, unlike ZWCAD, where opening an erased object
            // without asking for erased objects throws.
            DBObject obj = id.Database.Get(id);
            if (mode == OpenMode.ForWrite && !_written.Contains(obj)) _written.Add(obj);
            return obj;
        }

        /// <summary>
        /// The add argument is ignored, so false still counts the object as created; in ZWCAD,
        /// false takes it back out of the transaction.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { _created.Add(obj); }

        public void Commit() { End(true); }
        public void Dispose() { End(false); }

        private void End(bool committed)
        {
            if (_ended) return;
            _ended = true;
            _manager.End(this);
            if (!committed) return;
            foreach (DBObject obj in _written.Except(_created).Where(o => !o.IsErased))
                obj.Database.RaiseModified(obj);
        }
    }

    public abstract class DBObject : IDisposable
    {
        internal readonly ObjectIdCollection Reactors = new ObjectIdCollection();

        public ObjectId ObjectId { get; internal set; }
        public ObjectId OwnerId { get; internal set; }
        public Handle Handle => ObjectId.Handle;
        public Database Database => ObjectId.Database;
        public bool IsErased { get; private set; }

        public ObjectIdCollection GetPersistentReactorIds() => new ObjectIdCollection(Reactors.ToArray());

        public void Erase()
        {
            // There is no check here that the object is open for write, which ZWCAD requires
            // before Erase.
            IsErased = true;
            Database.RaiseErased(this);
        }

        public void Dispose() { }

        /// <summary>The entity type name that a selection filter's code 0 matches.</summary>
        internal virtual string DxfName => GetType().Name.ToUpperInvariant();
    }

    public class DBDictionary : DBObject
    {
        private readonly Dictionary<string, ObjectId> _entries = new Dictionary<string, ObjectId>();

        public ObjectId SetAt(string key, DBObject value)
        {
            ObjectId id = Database.Add(value, ObjectId);
            _entries[key] = id;
            Group group = value as Group;
            if (group != null) group.Name = key;
            return id;
        }
    }
}
