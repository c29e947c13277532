// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): symbol tables and the entities the plug-in reads and writes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject
    {
        private readonly Dictionary<string, ObjectId> _records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) => _records.ContainsKey(name);
        public ObjectId this[string name] => _records[name];

        public ObjectId Add(SymbolTableRecord record)
        {
            ObjectId id = Database.Add(record, ObjectId);
            // A second record of the same name silently replaces the first here, where ZWCAD
            // throws for a duplicate record name. The table is also not checked for being open for
            // write.
            _records[record.Name] = id;
            return id;
        }
    }

    public class BlockTable : SymbolTable { }
    public class DimStyleTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }
    public class TextStyleTableRecord : SymbolTableRecord { }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> _entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            ObjectId id = Database.Add(entity, ObjectId);
            _entities.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => _entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DimStyleTableRecord : SymbolTableRecord
    {
        public bool Dimse1 { get; set; }
        public bool Dimse2 { get; set; }
        public bool Dimsd1 { get; set; }
        public bool Dimsd2 { get; set; }
        public string Dimblks { get; set; }
        public double Dimexo { get; set; }
        public bool Dimtih { get; set; }
        public bool Dimtoh { get; set; }
        public double Dimtxt { get; set; }
        public int Dimtad { get; set; }
        public char Dimdsep { get; set; }
        public int Dimzin { get; set; }
        public int Dimdec { get; set; }
        public bool Dimtix { get; set; }
    }

    public abstract class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
    }

    public class Polyline : Entity
    {
        private readonly List<Point2d> _vertices = new List<Point2d>();

        public bool Closed { get; set; }
        public int NumberOfVertices => _vertices.Count;

        /// <summary>
        /// Bulge and widths are ignored, so every segment is straight and Length and Area never
        /// include arcs, as ZWCAD's do.
        /// </summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) => _vertices.Insert(index, pt);
        /// <summary>
        /// Z is always 0 in this stub; ZWCAD applies the polyline's elevation and normal.
        /// </summary>
        public Point3d GetPoint3dAt(int index) => new Point3d(_vertices[index].X, _vertices[index].Y, 0);
        public void SetPointAt(int index, Point2d pt) => _vertices[index] = pt;

        /// <summary>Sum of the straight segments, the closing one only when Closed.</summary>
        public double Length
        {
            get
            {
                int segments = Closed ? _vertices.Count : _vertices.Count - 1;
                double length = 0;
                for (int i = 0; i < segments; i++)
                    length += GetPoint3dAt(i).DistanceTo(GetPoint3dAt((i + 1) % _vertices.Count));
                return length;
            }
        }

        /// <summary>Area enclosed by the vertices, taken as closed.</summary>
        public double Area
        {
            get
            {
                double sum = 0;
                for (int i = 0; i < _vertices.Count; i++)
                {
                    Point2d a = _vertices[i], b = _vertices[(i + 1) % _vertices.Count];
                    sum += a.X * b.Y - b.X * a.Y;
                }
                return Math.Abs(sum) / 2;
            }
        }

        internal override string DxfName => "LWPOLYLINE";
    }

    public class DBPoint : Entity
    {
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        internal override string DxfName => "POINT";
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public string Name => ((BlockTableRecord)BlockTableRecord.Database.Get(BlockTableRecord)).Name;
        public AttributeCollection AttributeCollection { get; }

        /// <summary>
        /// Only Position moves here; ZWCAD's TransformBy also changes the reference's rotation,
        /// scale and normal.
        /// </summary>
        public void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }

        internal override string DxfName => "INSERT";
    }

    public class AttributeCollection : IEnumerable<ObjectId>
    {
        private readonly BlockReference _owner;
        private readonly List<ObjectId> _attributes = new List<ObjectId>();

        internal AttributeCollection(BlockReference owner) { _owner = owner; }

        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            ObjectId id = _owner.Database.Add(attribute, _owner.ObjectId);
            _attributes.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => _attributes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
    }

    /// <summary>Its members see it through their persistent reactors.</summary>
    public class Group : DBObject
    {
        private readonly List<ObjectId> _entities = new List<ObjectId>();

        /// <summary>
        /// Description and selectable are ignored here; ZWCAD keeps them as the group's Description
        /// and Selectable.
        /// </summary>
        public Group(string description, bool selectable) { }

        public string Name { get; set; }

        public void Append(ObjectId id)
        {
            _entities.Add(id);
            id.Database.Get(id).Reactors.Add(ObjectId);
        }

        public ObjectId[] GetAllEntityIds() => _entities.ToArray();
    }

    public class AlignedDimension : Entity
    {
        public AlignedDimension(Point3d xLine1Point, Point3d xLine2Point, Point3d dimLinePoint, string dimensionText, ObjectId dimensionStyle)
        {
            XLine1Point = xLine1Point;
            XLine2Point = xLine2Point;
            DimLinePoint = dimLinePoint;
            DimensionText = dimensionText;
            DimensionStyle = dimensionStyle;
        }

        public Point3d XLine1Point { get; }
        public Point3d XLine2Point { get; }
        public Point3d DimLinePoint { get; }
        public string DimensionText { get; }
        public ObjectId DimensionStyle { get; }
    }

    public class MText : Entity
    {
        public string Contents { get; set; }
        public Point3d Location { get; set; }
        public double Rotation { get; set; }
        public double TextHeight { get; set; }
        public ObjectId TextStyleId { get; set; }
    }
}
