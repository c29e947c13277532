// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): the editor, whose prompts read typed hex handles from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { None, OK, Cancel, Error }

    public class SelectionSet
    {
        private readonly ObjectId[] _ids;
        internal SelectionSet(ObjectId[] ids) { _ids = ids; }
        public ObjectId[] GetObjectIds() => _ids.ToArray();
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
    }

    /// <summary>Code 0 takes entity type names, several separated by commas.</summary>
    public class SelectionFilter
    {
        private readonly TypedValue[] _values;
        public SelectionFilter(TypedValue[] values) { _values = values; }

        internal bool Accepts(DBObject obj) => _values.Where(v => v.TypeCode == 0)
            .All(v => v.Value.ToString().Split(',').Any(n => n.Trim().Equals(obj.DxfName, StringComparison.OrdinalIgnoreCase)));
    }

    public class SelectionAddedEventArgs : EventArgs
    {
        internal SelectionAddedEventArgs(SelectionSet added) { AddedObjects = added; }
        public SelectionSet AddedObjects { get; }
    }
    public delegate void SelectionAddedEventHandler(object sender, SelectionAddedEventArgs e);

    public class Editor
    {
        /// <summary>Where prompts read their answer; the host example sets it, else standard input.</summary>
        internal static Func<string> ReadLine = () => Console.In.ReadLine();

        private readonly Database _db;
        private ObjectId[] _implied = new ObjectId[0];

        internal Editor(Database db) { _db = db; }

        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        public event SelectionAddedEventHandler SelectionAdded;

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);

        /// <summary>
        /// The answer is a line of handles in hex; unknown, erased and filtered-out objects are
        /// left out, and an empty answer cancels.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            WriteMessage("\n" + (options.MessageForAdding ?? "Select objects:") + " ");
            string line = ReadLine();
            if (string.IsNullOrWhiteSpace(line)) return new PromptSelectionResult(PromptStatus.Cancel, null);

            List<ObjectId> ids = new List<ObjectId>();
            foreach (string word in line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long handle;
                if (!long.TryParse(word, System.Globalization.NumberStyles.HexNumber, null, out handle)) continue;
                DBObject obj = _db.Find(handle);
                if (obj is Entity && !obj.IsErased && (filter == null || filter.Accepts(obj)) && !ids.Contains(obj.ObjectId))
                    ids.Add(obj.ObjectId);
            }
            WriteMessage("{0} found\n", ids.Count);
            if (ids.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, Select(ids.ToArray()));
        }

        public void SetImpliedSelection(ObjectId[] selectedObjects) { _implied = Select(selectedObjects).GetObjectIds(); }

        public PromptSelectionResult SelectImplied() => new PromptSelectionResult(_implied.Length > 0 ? PromptStatus.OK : PromptStatus.Error, new SelectionSet(_implied));

        /// <summary>The filter's objects with a position on one of the fence's segments.</summary>
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter)
        {
            List<ObjectId> ids = new List<ObjectId>();
            foreach (DBObject obj in _db.Objects.Where(o => !o.IsErased && filter.Accepts(o)))
            {
                // Only block references and points have a position here, so polylines, texts and
                // other entities are never fence-selected, whereas ZWCAD selects any entity whose
                // geometry the fence crosses.
                Point3d? position = (obj as BlockReference)?.Position ?? (obj as DBPoint)?.Position;
                for (int i = 0; position.HasValue && i + 1 < fence.Count; i++)
                {
                    Point3d p = position.Value;
                    if (Math.Abs(fence[i].DistanceTo(p) + p.DistanceTo(fence[i + 1]) - fence[i].DistanceTo(fence[i + 1])) < 1e-9)
                    {
                        ids.Add(obj.ObjectId);
                        break;
                    }
                }
            }
            if (ids.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, Select(ids.ToArray()));
        }

        /// <summary>No drawing is shown, so there is nothing to redraw.</summary>
        public void UpdateScreen() { }

        private SelectionSet Select(ObjectId[] ids)
        {
            SelectionSet set = new SelectionSet(ids);
            SelectionAdded?.Invoke(this, new SelectionAddedEventArgs(set));
            return set;
        }
    }
}
