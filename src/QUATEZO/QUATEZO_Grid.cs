/*
 * Extension methods that mirror drawing entities as rows of a DataGridView, keyed by the entity
 * handle's text in the ID column. Block references, points, groups and polylines get one row each,
 * and each polyline vertex gets a child row keyed handle + separator + vertex index, placed under
 * its parent. Insert creates any missing rows and columns and then calls the matching Update.
 * Update(ObjectId) opens the entity in its own transaction and dispatches by type, and attribute
 * tags become columns on demand. Row lookup, expand/collapse, removal and reordering all work from
 * the ID cell text, so that key format is the state every method shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using DBPoint = ZwSoft.ZwCAD.DatabaseServices.DBPoint;
using ZWLibrary;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;
using ZWPrinter = ZWLibrary.ZWPrinter;

//Topologija
//Parent-Child

namespace QUATEZO
{
    public static class QUATEZO_Grid
    {
        /// <summary>
        /// Column names used as lookup keys throughout; the ID column holds the row key, e.g. a
        /// block whose handle prints as 1F has key 1F and its polyline-style vertex 2 would have
        /// key 1F_2.
        /// </summary>
        public static string COLUMN_ID_NAME = "ID";
        public static string COLUMN_ID_LABEL = "ID";
        public static string COLUMN_NAME = "Name";
        public static string COLUMN_X = "X";
        public static string COLUMN_Y = "Y";
        public static string COLUMN_Z = "Z";
        public static string COLUMN_EXPAND = "Expand";
        public static string COLUMN_LENGTH = "Length";
        public static string COLUMN_AREA = "Area";
        public static string COLUMN_SELECT = "Select";

        /// <summary>
        /// SplitID, ExpandCollapseCoordinates, Remove and ReorderPolylines all tell vertex rows
        /// from entity rows by this separator in the key.
        /// </summary>
        public static string COLUMN_ID_SEPARATOR = "_";
        public static string EXPAND_LABEL = ">";
        public static string SELECT_LABEL = "[*]";
        /// <summary>
        /// Text colour for the read-only columns: ID, Select, Length and Area.
        /// </summary>
        public static System.Drawing.Color ReadOnlyColor = System.Drawing.Color.DarkGray;

        /// <summary>
        /// When QUATEZO_ColumnState_mem holds a saved column set, those column objects are added as
        /// they are and no other setup runs, not even the row header width. Otherwise the fixed
        /// columns ID, Select, Name, X, Y and Z are built in that order. Expand, Length, Area and
        /// attribute columns are added later, only when an Insert or Update needs them.
        /// </summary>
        public static void InitColumns(this DataGridView grid)
        {
            if (QUATEZO_ColumnState_mem.IsInitialized())
            {
                DataGridViewColumnCollection c = QUATEZO_ColumnState_mem.Get();
                foreach (DataGridViewColumn cl in c)
                {
                    grid.Columns.Add(cl);
                }
                return;
            }
            grid.RowHeadersWidth = 20;
            int idColumnIndex = grid.Columns.Add(COLUMN_ID_NAME, COLUMN_ID_LABEL);
            grid.Columns[idColumnIndex].Width = 30;
            grid.Columns[idColumnIndex].ReadOnly = true;
            grid.Columns[idColumnIndex].DefaultCellStyle.ForeColor = ReadOnlyColor;

            // Cells here start as plain text; Add(ObjectId) turns each new entity row's cell into
            // a button.
            int selectButtoncolumnIndex = grid.Columns.Add(COLUMN_SELECT, QUATEZO_Txt.Get("IDS_Select_Column_Label"));
            grid.Columns[selectButtoncolumnIndex].Width = 30;
            grid.Columns[selectButtoncolumnIndex].ReadOnly = true;
            grid.Columns[selectButtoncolumnIndex].DefaultCellStyle.ForeColor = ReadOnlyColor;
            grid.Columns[selectButtoncolumnIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            int nameColumnIndex = grid.Columns.Add(COLUMN_NAME, QUATEZO_Txt.Get("IDS_Name_Column_Header"));
            grid.Columns[nameColumnIndex].Width = 50;
            grid.Columns[nameColumnIndex].ReadOnly = true;

            int xColumnIndex = grid.Columns.Add(COLUMN_X, COLUMN_X);
            grid.Columns[xColumnIndex].Width = 100;
            // The values are stored as doubles. The QUATEZO_CoordinatesFormat provider is also the
            // marker OnCellFormatting checks before it formats a column.
            grid.Columns[xColumnIndex].ValueType = typeof(double);
            grid.Columns[xColumnIndex].DefaultCellStyle.FormatProvider = new QUATEZO_CoordinatesFormat();

            int yColumnIndex = grid.Columns.Add(COLUMN_Y, COLUMN_Y);
            grid.Columns[yColumnIndex].Width = 100;
            grid.Columns[yColumnIndex].ValueType = typeof(double);
            grid.Columns[yColumnIndex].DefaultCellStyle.FormatProvider = new QUATEZO_CoordinatesFormat();

            int zColumnIndex = grid.Columns.Add(COLUMN_Z, COLUMN_Z);
            grid.Columns[zColumnIndex].Width = 100;
            grid.Columns[zColumnIndex].ValueType = typeof(double);
            grid.Columns[zColumnIndex].DefaultCellStyle.FormatProvider = new QUATEZO_CoordinatesFormat();
        }
        /// <summary>
        /// Matches only entity rows: a vertex row's key carries the separator and index, so it
        /// never equals a bare handle.
        /// </summary>
        public static Boolean Has(this DataGridView grid, ObjectId id)
        {
            DataGridViewRow row = grid.GetRow(id);
            if(row == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Scans rows top to bottom and returns the first row whose ID text equals the handle text,
        /// skipping rows with no key. Returns null if no row matches. The cost grows with the row
        /// count, and Update(Polyline) calls a lookup like this once per vertex.
        /// </summary>
        public static DataGridViewRow GetRow(this DataGridView grid, ZwSoft.ZwCAD.DatabaseServices.ObjectId id)
        {
            int rowCount = grid.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                DataGridViewRow row = grid.Rows[i];
                DataGridViewCell handleCell = row.Cells[COLUMN_ID_NAME];
                if (handleCell.Value != null)
                {
                    if (handleCell.Value.ToString().Equals(id.Handle.ToString()))
                    {
                        return row;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same linear scan, but with a ready-made key, which is how vertex rows (handle_index) are
        /// found.
        /// </summary>
        public static DataGridViewRow GetRow(this DataGridView grid, string handle)
        {
            int rowCount = grid.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                DataGridViewRow row = grid.Rows[i];
                DataGridViewCell handleCell = row.Cells[COLUMN_ID_NAME];
                if (handleCell.Value != null && handleCell.Value.ToString().Equals(handle))
                {
                    return row;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends the entity row at the bottom, keyed by the handle. If the Select column exists,
        /// its cell becomes a button labelled SELECT_LABEL. A negative index from the append is
        /// returned unchanged and no button is set.
        /// </summary>
        private static int Add(this DataGridView grid, ZwSoft.ZwCAD.DatabaseServices.ObjectId val)
        {
            int newRowIndex = grid.Add(val.Handle.ToString());
            if (newRowIndex < 0)
            {
                return newRowIndex;
            }
            if (grid.Columns.Contains(COLUMN_SELECT) == true)
            {
                DataGridViewRow row = grid.Rows[newRowIndex];
                if (row != null)
                {
                    DataGridViewButtonCell b = new DataGridViewButtonCell();
                    b.Value = SELECT_LABEL;
                    b.ToolTipText = QUATEZO_Txt.Get("IDS_Find_Tooltip");
                    row.SetCell(COLUMN_SELECT, b);
                }
            }

            return newRowIndex;
        }

        /// <summary>
        /// Appends an empty row and writes only the key; every other cell is filled by the caller's
        /// later Update.
        /// </summary>
        private static int Add(this DataGridView grid, string val)
        {
            int newRowIndex = grid.Rows.Add();
            if (newRowIndex < 0)
            {
                return newRowIndex;
            }
            DataGridViewRow row = grid.Rows[newRowIndex];
            grid[COLUMN_ID_NAME, row.Index].Value = val;
            return newRowIndex;

        }
        /// <summary>
        /// Places vertex i directly under the parent row when i is 0, otherwise directly under the
        /// row of vertex i-1. It needs the parent row, and for i &gt; 0 the previous vertex row, to
        /// exist already. Example: with the parent at row 4, vertices 0, 1 and 2 land at rows 5, 6
        /// and 7.
        /// </summary>
        private static int Add(this DataGridView grid, Polyline poly, int i, ZwSoft.ZwCAD.Geometry.Point3d px)
        {
            DataGridViewRow parentRow = grid.GetRow(poly.ObjectId);
            int newRowIndex = parentRow.Index + 1;
            if (i > 0)
            {
                int prevPointIndex = i - 1;
                DataGridViewRow prevPointRow = grid.GetRow(poly, prevPointIndex);
                newRowIndex = prevPointRow.Index + 1;
            }

            int pointRowIndex = Add(grid, MakePointId(poly.ObjectId, i), newRowIndex);
            grid.Rows[pointRowIndex].Update(px);
            return pointRowIndex;
        }
        /// <summary>
        /// Inserts a single row at the exact position. Any exception is printed and turned into -1,
        /// which callers treat as failure.
        /// </summary>
        private static int Add(DataGridView grid, string id, int newRowIndex)
        {
            try
            {
                grid.Rows.Insert(newRowIndex, 1);
                grid[COLUMN_ID_NAME, newRowIndex].Value = id;
            }
            catch (Exception exc)
            {
                ZWPrinter.Print(exc);
                return -1;
            }
            return newRowIndex;
        }
        /// <summary>
        /// An existing row is only refreshed, so inserting the same block twice leaves one row;
        /// Update then writes the name, position and attribute columns.
        /// </summary>
        public static void Insert(this DataGridView grid, BlockReference block)
        {
            DataGridViewRow row = grid.GetRow(block.ObjectId);
            if (row == null)
            {
                grid.Add(block.ObjectId);
            }
            grid.Update(block);
        }
        /// <summary>
        /// Only a newly created row gets the localized point label; Update fills the coordinates
        /// for both new and existing rows.
        /// </summary>
        public static void Insert(this DataGridView grid, DBPoint point)
        {
            DataGridViewRow row = grid.GetRow(point.ObjectId);
            if (row == null)
            {
                int newRowIndex = grid.Add(point.ObjectId);
                row = grid.Rows[newRowIndex];
                row.Cells[COLUMN_NAME].Value = QUATEZO_Txt.Get("IDS_Point");
            }
            grid.Update(point);
        }
        /// <summary>
        /// Ensures the Expand column exists, creates the row if it is missing, then lets Update
        /// write the group's name into the Name cell. Exceptions are printed, not rethrown.
        /// </summary>
        public static void Insert(this DataGridView grid, Group grupa)
        {
            try
            {
                ensureColumnExpandExist(grid);
                DataGridViewRow row = grid.GetRow(grupa.ObjectId);
                if (row == null)
                {
                    grid.Add(grupa.ObjectId);
                    row = grid.GetRow(grupa.ObjectId);
                    row.Cells[COLUMN_NAME].Value = QUATEZO_Txt.Get("IDS_Group");
                }
                grid.Update(grupa);
            }
            catch(Exception exc)
            {
                ZWPrinter.Print(exc);
            }
        }
        private static void Update(this DataGridView grid, Group grupa)
        {
            DataGridViewRow row = grid.GetRow(grupa.ObjectId);
            if (row == null)
            {
                return;
            }
            row.Cells[COLUMN_NAME].Value = grupa.Name;
        }

        /// <summary>
        /// Ensures the Expand, Area and Length columns exist before any row is touched, because the
        /// new rows and Update write into them. A new polyline gets its parent row, one child row
        /// per vertex and an expand button. Update then writes area, length and coordinates, and
        /// trims surplus vertex rows.
        /// </summary>
        public static void Insert(this DataGridView grid, Polyline polyline)
        {
            try
            {
                ensureColumnExpandExist(grid);
                ensureColumnAreaExist(grid);
                ensureColumnLengthExist(grid);
                DataGridViewRow row = grid.GetRow(polyline.ObjectId);
                if (row == null)
                {
                    int newRowIndex = grid.Add(polyline.ObjectId);
                    row = grid.Rows[newRowIndex];
                    row.Cells[COLUMN_NAME].Value = QUATEZO_Txt.Get("IDS_Polyline");
                    // Vertices must be added in increasing order, since adding vertex i looks up
                    // the row of vertex i-1.
                    for (int i = 0; i < polyline.NumberOfVertices; i++)
                    {
                        grid.Add(polyline, i, polyline.GetPoint3dAt(i));
                    }
                    grid.addExpandButton(row);
                }
                grid.Update(polyline);
            }
            catch (Exception exc)
            {
                ZWPrinter.Print(exc);
            }
        }

        /// <summary>
        /// OnCellClick expands or collapses only when the clicked Expand cell is a button, so rows
        /// that never get this button cannot be toggled.
        /// </summary>
        private static void addExpandButton(this DataGridView grid, DataGridViewRow row)
        {
            if (grid.Columns.Contains(COLUMN_EXPAND) == true && row != null)
            {
                DataGridViewButtonCell b = new DataGridViewButtonCell();
                b.Value = EXPAND_LABEL;
                b.ToolTipText = QUATEZO_Txt.Get("IDS_Expand_Tooltip");
                row.SetCell(COLUMN_EXPAND, b);
            }
        }

        /// <summary>
        /// Mono's cell indexer inserts the cell instead of replacing the one there, so the cell it
        /// pushed aside is removed, or the row's cells stand under the wrong columns.
        /// </summary>
        private static void SetCell(this DataGridViewRow row, string column, DataGridViewCell cell)
        {
            row.Cells[column] = cell;
            // The count check means nothing is removed on a runtime where the indexer replaces the
            // cell in place.
            if (row.Cells.Count > row.DataGridView.Columns.Count)
            {
                row.Cells.RemoveAt(cell.ColumnIndex + 1);
            }
        }

        /// <summary>
        /// Appended at the end of the columns only when absent, so repeated inserts add it once.
        /// The values are read-only doubles shown in the coordinate format.
        /// </summary>
        private static void ensureColumnLengthExist(DataGridView grid)
        {
            if (grid.Columns.Contains(COLUMN_LENGTH) == true)
            {
                return;
            }

            int lengthColumnIndex = grid.Columns.Add(COLUMN_LENGTH, QUATEZO_Txt.Get("IDS_Length_Column_Header"));
            grid.Columns[lengthColumnIndex].Width = 50;
            grid.Columns[lengthColumnIndex].ReadOnly = true;
            grid.Columns[lengthColumnIndex].ValueType = typeof(double);
            grid.Columns[lengthColumnIndex].DefaultCellStyle.FormatProvider = new QUATEZO_CoordinatesFormat();
            grid.Columns[lengthColumnIndex].DefaultCellStyle.ForeColor = ReadOnlyColor;
        }
        /// <summary>
        /// Same pattern as the Length column: added once at the end, read-only, typed double, shown
        /// in the coordinate format.
        /// </summary>
        private static void ensureColumnAreaExist(DataGridView grid)
        {
            if (grid.Columns.Contains(COLUMN_AREA) == true)
            {
                return;
            }

            int areaColumnIndex = grid.Columns.Add(COLUMN_AREA, QUATEZO_Txt.Get("IDS_Area_Column_Header"));
            grid.Columns[areaColumnIndex].Width = 50;
            grid.Columns[areaColumnIndex].ReadOnly = true;
            grid.Columns[areaColumnIndex].ValueType = typeof(double);
            grid.Columns[areaColumnIndex].DefaultCellStyle.FormatProvider = new QUATEZO_CoordinatesFormat();
            grid.Columns[areaColumnIndex].DefaultCellStyle.ForeColor = ReadOnlyColor;
        }

        /// <summary>
        /// Unlike the Length and Area columns, this column is inserted rather than appended, which
        /// shifts every later column one place to the right.
        /// </summary>
        private static void ensureColumnExpandExist(DataGridView grid)
        {
            if (grid.Columns.Contains(COLUMN_EXPAND) == true)
            {
                return;
            }

            DataGridViewColumn newColumn = new DataGridViewTextBoxColumn();
            newColumn.Name = COLUMN_EXPAND;
            newColumn.HeaderText = "";
            newColumn.Width = 30;
            newColumn.ReadOnly = true;
            newColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Index 1 puts the Expand column right after ID, ahead of Select.
            int columnIndex = 1;
            grid.Columns.Insert(columnIndex, newColumn);
        }
        /// <summary>
        /// Does nothing when there is no active document or no transaction manager, or when a
        /// transaction is already open. Otherwise it opens the object for read in a fresh
        /// transaction and calls the Update for its concrete type. The first matching type check
        /// wins, and objects of any other type leave the grid unchanged.
        /// </summary>
        public static void Update(this DataGridView grid, ObjectId id)
        {
            ZwSoft.ZwCAD.ApplicationServices.Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return;
            }
            ZwSoft.ZwCAD.DatabaseServices.TransactionManager trm = doc.Database.TransactionManager;
            if (trm == null)
            {
                return;
            }
            try
            {
                if (trm.NumberOfActiveTransactions > 0)//ponekad pravi neke race condition nastaive dodavanjem u nove transakcije dok se neke stare brisu, potencijalno se Transakcije dodaju u lep (top transaction), pa se brisu
                {
                    return;
                }
                using (Transaction t = trm.StartTransaction())
                {
                    // The attribute lookups in Update(BlockReference) also read through this open
                    // transaction.
                    Entity ent = t.GetObject(id, OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                    if (ent != null)
                    {
                        if (ent is BlockReference)
                        {
                            grid.Update(ent as BlockReference);
                        }
                        else if (ent is ZwSoft.ZwCAD.DatabaseServices.AttributeReference)
                        {
                            grid.Update(ent as ZwSoft.ZwCAD.DatabaseServices.AttributeReference);
                        }
                        else if (ent is Polyline)
                        {
                            grid.Update(ent as Polyline);
                        }
                        else if (ent is DBPoint)
                        {
                            grid.Update(ent as DBPoint);
                        }
                    }
                    t.Commit();
                    t.Dispose();
                }// end trasnaction
            }
            catch (Exception exc)
            {
                ZWPrinter.Print(exc);
            }
        }
        /// <summary>
        /// The row is found through the attribute's owner, the block reference. An attribute whose
        /// block has no row is ignored. The cell receives the attribute's TextString.
        /// </summary>
        public static void Update(this DataGridView grid, ZwSoft.ZwCAD.DatabaseServices.AttributeReference attribute)
        {
            DataGridViewRow row = grid.GetRow(attribute.OwnerId);
            if (row == null)
            {
                return;
            }
            string atr_tag = attribute.Tag;
            // Each distinct attribute tag gets its own column, named and titled by the tag,
            // created on first use. Its cells in the rows there are read-only, but this one cell
            // is then made editable (Mono lets no cell of a read-only column be edited).
            if (grid.Columns.Contains(atr_tag) == false)
            {
                int newColumnIndex = grid.Columns.Add(atr_tag, atr_tag);
                foreach (DataGridViewRow other in grid.Rows) other.Cells[newColumnIndex].ReadOnly = true;
            }
            // Writing by column name and row index means the tag column's position does not
            // matter.
            grid[atr_tag, row.Index].Value = attribute.TextString;
            grid[atr_tag, row.Index].ReadOnly = false;
        }
        /// <summary>
        /// Writes Position into X, Y and Z of every row whose key equals the point's handle. No row
        /// is created here, so Insert must run first.
        /// </summary>
        public static void Update(this DataGridView grid, DBPoint point)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Cells[COLUMN_ID_NAME].Value.ToString().Equals(point.ObjectId.Handle.ToString()) == true)
                {
                    row.Update(point.Position);
                }
            }
        }
        /// <summary>
        /// For the polyline's parent row, this writes area and length, then makes sure each current
        /// vertex has a row with fresh coordinates, adding any that are missing. It then removes
        /// vertex rows whose index is at or past the vertex count. Example: rows 1F_0 to 1F_4 with
        /// the polyline now at 3 vertices loses 1F_3 and 1F_4.
        /// </summary>
        public static void Update(this DataGridView grid, Polyline polyline)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Cells[COLUMN_ID_NAME].Value.ToString().Equals(polyline.ObjectId.Handle.ToString()) == true)
                {
                    DataGridViewCell cellArea = row.Cells[COLUMN_AREA];
                    // Area and length are stored as numbers, like the coordinates, and shown in the
                    // coordinate format.
                    cellArea.Value = polyline.Area;
                    // Length is written the same way as the area.
                    DataGridViewCell cellLength = row.Cells[COLUMN_LENGTH];
                    cellLength.Value = polyline.Length;

                    for (int i = 0; i < polyline.NumberOfVertices; i++)
                    {
                        DataGridViewRow pointRow = grid.GetRow(polyline, i);
                        // A missing row means the vertex is new since the last update; it goes
                        // under the previous vertex's row.
                        if (pointRow == null)
                        {
                            grid.Add(polyline, i, polyline.GetPoint3dAt(i));
                            pointRow = grid.GetRow(polyline, i);
                            if (pointRow == null)
                            {
                                // If the add failed, the rest of this polyline's vertices and the
                                // trimming pass below are skipped.
                                ZWPrinter.Print("there is no row for this point");
                                return;
                            }
                        }
                        pointRow.Update(polyline.GetPoint3dAt(i));
                    }
                    int countOfPoints = polyline.NumberOfVertices;
                    // An index loop rather than foreach, and the index steps back after each
                    // removal so the row that slides into the freed slot is still checked.
                    for (int rowIndex = 0; rowIndex < grid.Rows.Count; rowIndex++)
                    {
                        DataGridViewRow rowDGridView = grid.Rows[rowIndex];
                        string pointHandle = grid.GetHandle(rowDGridView.Index);
                        // GetHandle returns empty text for a row whose key cell is null.
                        if (pointHandle.Length == 0)
                        {
                            continue; // dosao do subentita, koji se ne vidi u gridu.
                        }
                        // The parent row matches too, but its point index is -1, so only vertex
                        // rows can be removed.
                        if (pointHandle.Equals(polyline.Handle.ToString()) == true)
                        {
                            int pointIndex = grid.GetPointIndex(rowDGridView);
                            if (pointIndex >= countOfPoints)
                            {
                                grid.Rows.Remove(rowDGridView);
                                rowIndex--;
                            }
                        } // end if

                    }//for each row
                }// end if
            }
        }
        /// <summary>
        /// Stores raw doubles; the display text comes from OnCellFormatting.
        /// </summary>
        public static void Update(this System.Windows.Forms.DataGridViewRow row, ZwSoft.ZwCAD.Geometry.Point3d px)
        {
            row.Cells[COLUMN_X].Value = px.X;
            row.Cells[COLUMN_Y].Value = px.Y;
            row.Cells[COLUMN_Z].Value = px.Z;
        }

        public static DataGridViewRow GetRow(this DataGridView grid, Polyline poly, int index)
        {
            return grid.GetRow(MakePointId(poly.ObjectId, index));
        }

        /// <summary>
        /// Builds a vertex key: a handle that prints as 1F with i = 2 gives 1F_2.
        /// </summary>
        public static string MakePointId(ObjectId id, int i)
        {
            return MakePointId(id.Handle.ToString(),i);
        }

        private static string MakePointId(string handle, int i)
        {
            return handle + COLUMN_ID_SEPARATOR + i.ToString();
        }

        /// <summary>
        /// Writes the block's name and insertion point into its row, then refreshes each attribute.
        /// Update(AttributeReference) finds this same row again through the attribute's owner.
        /// Opening the attributes needs an active transaction, which Update(ObjectId) provides.
        /// </summary>
        public static void Update(this DataGridView grid, BlockReference block)
        {
            foreach (DataGridViewRow rowDGridView in grid.Rows)
            {
                if (rowDGridView.Cells[COLUMN_ID_NAME].Value.ToString().Equals(block.ObjectId.Handle.ToString()) == true)
                {
                    grid[COLUMN_NAME, rowDGridView.Index].Value = block.Name;
                    rowDGridView.Update(block.Position);
                    foreach (ObjectId attID in block.AttributeCollection)
                    {
                        grid.Update((AttributeReference)attID.GetObject(OpenMode.ForRead));
                    } // foreach atribute
                }
            }//for each row
        }
        /// <summary>
        /// Selection is cleared first, so an id without a row leaves nothing selected.
        /// </summary>
        public static void Select(this DataGridView grid, ObjectId id)
        {
            grid.ClearSelection();
            DataGridViewRow row = grid.GetRow(id);
            if (row == null)
            {
                return;
            }
            row.Selected = true;
        }
        /// <summary>
        /// Only entity rows can be selected this way; ids without a row are skipped silently.
        /// </summary>
        public static void Select(this DataGridView grid, ObjectId[] items)
        {
            grid.ClearSelection();
            foreach (ObjectId id in items)
            {
                DataGridViewRow row = grid.GetRow(id);
                if (row != null)
                {
                    row.Selected = true;
                }
            }
        }
        /// <summary>
        /// Meant as the grid's CellFormatting handler. Only columns whose default format provider
        /// is QUATEZO_CoordinatesFormat are reformatted, and FormattingApplied stops the grid's own
        /// formatting from running afterwards. Every other column is left to the grid.
        /// </summary>
        public static void OnCellFormatting(this DataGridView grid, object sender, DataGridViewCellFormattingEventArgs e)
        {
            System.Windows.Forms.DataGridViewColumn clmn = grid.Columns[e.ColumnIndex];
            if (clmn.DefaultCellStyle.FormatProvider is QUATEZO_CoordinatesFormat)
            {
                e.Value = QUATEZO_CoordinatesFormat.Format(e.Value);
                e.FormattingApplied = true;
            }
        }
        /// <summary>
        /// A grid without an Expand column ignores clicks entirely.
        /// </summary>
        public static void OnCellClick(this DataGridView grid, object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn expColumn = grid.Columns[COLUMN_EXPAND];
            if (expColumn == null)
            {
                return;
            }
            // do only if clicked in expand column and only if expand tag ie expander button
            if (e.ColumnIndex == expColumn.Index)
            {
                // A RowIndex of -1 is a header click, which has no cell to inspect.
                if (e.RowIndex < 0) return;
                DataGridViewCell someCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (someCell is DataGridViewButtonCell)
                {
                    grid.ExpandCollapseCoordinates(e);
                }// end if dugme/button
                 // else onda je textbox kakav je defaultan
            }
        }
        /// <summary>
        /// Takes the clicked row's key and scans every later row, not just the adjacent ones,
        /// flipping each vertex row of that entity. Because each row flips on its own, one click
        /// shows hidden vertices and the next hides them again.
        /// </summary>
        public static void ExpandCollapseCoordinates(this DataGridView grid, DataGridViewCellEventArgs e)
        {
            string parentObjectName = grid.Rows[e.RowIndex].Cells[COLUMN_ID_NAME].Value.ToString();
            for (int i = e.RowIndex + 1; i < grid.Rows.Count; i++)
            {
                DataGridViewCell childCell = grid.Rows[i].Cells[COLUMN_ID_NAME];
                // Every later row keyed handle + separator + index is a vertex row of this entity
                // and switches between shown and hidden.
                if (childCell.Value.ToString().StartsWith(parentObjectName + COLUMN_ID_SEPARATOR, StringComparison.InvariantCulture))
                {
                    grid.Rows[i].Visible = !grid.Rows[i].Visible;
                }
            }
        }
        /// <summary>
        /// Flips every row whose key contains the separator, so all vertex rows of all entities
        /// toggle at once, each from its own current state.
        /// </summary>
        public static void ExpandCollapseCoordinates(this DataGridView grid)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                // id bi trebalo da je u formatu handle_index
                string col_id_val = row.Cells[COLUMN_ID_NAME].Value.ToString();
                if (col_id_val.Contains(COLUMN_ID_SEPARATOR))
                {
                    row.Visible = !row.Visible;
                }
            }
        }
        /// <summary>
        /// Meant as the grid's SortCompare handler. Only when both values are non-null and numeric
        /// under QUATEZO_CoordinatesFormat does it compare them as doubles and set Handled. In
        /// every other case the grid's default comparison applies. Example: 10 and 9 sort as 9 then
        /// 10, where a text comparison would put 10 first.
        /// </summary>
        public static void NumericSorter(this DataGridView grid, object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.CellValue1 == null)
            {
                return;
            }
            if (e.CellValue2 == null)
            {
                return;
            }
            try
            {
                if (e.CellValue1.ToString().IsNumeric(new QUATEZO_CoordinatesFormat()) == false)
                {
                    return;
                }
                if (e.CellValue2.ToString().IsNumeric(new QUATEZO_CoordinatesFormat()) == false)
                {
                    return;
                }
                // Parsing with the same provider used for display lets the shown text convert back
                // to the number.
                Double val1 = Convert.ToDouble(e.CellValue1.ToString(), new QUATEZO_CoordinatesFormat());
                Double val2 = Convert.ToDouble(e.CellValue2.ToString(), new QUATEZO_CoordinatesFormat());
                e.SortResult = val1.CompareTo(val2);
                e.Handled = true;
            }
            catch (Exception exc)
            {
                ZWPrinter.Print(exc);
            }
        }
        /// <summary>
        /// Returns the handle part of the row's key: 1F for both 1F and 1F_2, and empty text for a
        /// row without a key.
        /// </summary>
        public static string GetHandle(this DataGridView grid, int RowIndex)
        {
            DataGridViewRow row = grid.Rows[RowIndex];
            string handle;
            int PointIndex;
            SplitID(row, out handle, out PointIndex);
            return handle;
        }
        /// <summary>
        /// A row with no key leaves the defaults, empty handle and index -1.
        /// </summary>
        public static void SplitID(DataGridViewRow row, out string handle, out int PointIndex)
        {
            handle = "";
            PointIndex = -1;
            if (row.Cells[COLUMN_ID_NAME].Value == null)
            {
                return;
            }
            string cellValue = row.Cells[COLUMN_ID_NAME].Value.ToString();
            SplitID(cellValue, out handle, out PointIndex);
        }

        /// <summary>
        /// Splits on the separator. 1F gives handle 1F and index -1, while 1F_2 gives 1F and 2.
        /// Only the first two pieces are read, and int.Parse throws if the piece after the
        /// separator is not an integer.
        /// </summary>
        public static void SplitID(string InVal, out string handle, out int PointIndex)
        {
            handle = "";
            PointIndex = -1;
            string[] separators = new string[] { COLUMN_ID_SEPARATOR };
            string[] p = InVal.Split(separators, StringSplitOptions.None);
            if (p.Length < 1) //handle
            {
                return;
            }
            handle = p[0];
            if (p.Length < 2) //separator ili ostalo, str1_str2
            {
                return;
            }
            PointIndex = int.Parse(p[1]);
        }
        public static int GetPointIndex(this DataGridView grid, int RowIndex)
        {
            DataGridViewRow row = grid.Rows[RowIndex];
            return grid.GetPointIndex(row);
        }
        /// <summary>
        /// Returns -1 for entity rows and the vertex number for vertex rows; callers rely on that
        /// to tell the two apart.
        /// </summary>
        public static int GetPointIndex(this DataGridView grid, DataGridViewRow Row)
        {
            string handle = "";
            int PointIndex = -1;
            SplitID(Row, out handle, out PointIndex);
            return PointIndex;
        }

        public static void HideColumn(this DataGridView grid, int columnIndex)
        {
            grid.Columns[columnIndex].Visible = false;
        }
        /// <summary>
        /// Header text is matched first and column names second, so a header wins over a same-named
        /// column. Only the first match is shown, and no match changes nothing. Attribute columns
        /// use the tag as both name and header, so either finds them.
        /// </summary>
        public static void ShowColumnByLabel(this DataGridView grid, string label)
        {
            foreach (DataGridViewColumn c in grid.Columns)
            {
                if (c.HeaderText.Equals(label) == true)
                {
                    c.Visible = true;
                    return;
                }
            }
            foreach (DataGridViewColumn c in grid.Columns)
            {
                if (c.Name.Equals(label) == true)
                {
                    c.Visible = true;
                    return;
                }
            }
        }

        public static void Remove(this System.Windows.Forms.DataGridView grid, ZwSoft.ZwCAD.DatabaseServices.ObjectId itemToRemove)
        {
            // An index loop that steps back after each removal, so the row that moves into the
            // freed slot is checked too.
            for (int rowIndex = 0; rowIndex < grid.Rows.Count; rowIndex++)
            {
                System.Windows.Forms.DataGridViewRow row = grid.Rows[rowIndex];
                string rowId = row.Cells[COLUMN_ID_NAME].Value.ToString();
                string entityId = itemToRemove.Handle.ToString();
                // The entity row and its vertex rows (handle + separator + index) go together.
                if (rowId.Equals(entityId) || rowId.StartsWith(entityId + COLUMN_ID_SEPARATOR))
                {
                    grid.Rows.Remove(row);
                    rowIndex--;
                }
            }
        }

        public static void OnColumnLeftClick(this DataGridView grid, object sender, DataGridViewCellMouseEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the row order so each vertex row follows its entity in vertex order. It copies
        /// the rows, clears the grid, re-adds entity rows in their old relative order, then inserts
        /// each vertex row after the last row of the same handle with a smaller index. The parent
        /// counts as index -1, so it always qualifies. Example: parent P at row 2, and vertex 1
        /// arrives before vertex 0. Vertex 1 goes to row 3, then vertex 0 also goes to row 3,
        /// pushing vertex 1 to row 4.
        /// </summary>
        public static void ReorderPolylines(this DataGridView grid)
        {
            try
            {
                // ulaz su redovi koji su prosli ili proslice obradu
                DataGridViewRowCollection rows = grid.Rows;

                // Row objects are kept in this array so they can be added back after the grid is
                // cleared.
                DataGridViewRow[] copiedRows = new DataGridViewRow[rows.Count];
                for( int i = 0; i < grid.Rows.Count; i++)
                {
                    copiedRows[i] = grid.Rows[i];
                }
                // rows is the grid's own row collection, so the re-adds below go straight into the
                // grid.
                grid.Rows.Clear();

                // ovde se popunjava vektor sto se tice unasanjvanja entiteta koji nisu point entities
                for (int primitiveIndex = 0; primitiveIndex < copiedRows.Length; primitiveIndex++)
                {
                    DataGridViewRow row = copiedRows[primitiveIndex];
                    string cellVal = row.Cells[grid.Columns[COLUMN_ID_NAME].Index].Value.ToString();
                    string handle;
                    int pointIndex;
                    SplitID(cellVal, out handle, out pointIndex);
                    if (handle.Length == 0)
                    {
                        throw new Exception("ReorderPolylines invalid input Exception");
                    }
                    if (pointIndex < 0)
                    {
                        // Entity rows, whose index is negative, go in first so the vertex rows
                        // have parents to follow.
                        rows.Add(row);
                    }
                }

                // sada se iz vektora uzimaju point entity i subuju na odgovarajuce pozicije.
                for (int primitiveIndex = 0; primitiveIndex < copiedRows.Length; primitiveIndex++)
                {
                    DataGridViewRow row = copiedRows[primitiveIndex];
                    string cellVal = row.Cells[grid.Columns[COLUMN_ID_NAME].Index].Value.ToString();
                    string handle = "";
                    int pointIndex = -1;
                    SplitID(cellVal, out handle, out pointIndex);

                    if (handle.Length == 0)
                    {
                        throw new Exception("ReorderPolylines invalid input Exception");
                    }
                    if (pointIndex >= 0)
                    {
                        int insertPlace = 0;
                        int lastPointIndex = 0;
                        // Scans all rebuilt rows so the insert point ends up after the last
                        // qualifying row, not the first.
                        for (; insertPlace < rows.Count; insertPlace++)
                        {
                            string idCell = rows[insertPlace].Cells[grid.Columns[COLUMN_ID_NAME].Index].Value.ToString();
                            string h;
                            int val;
                            SplitID(idCell, out h, out val);
                            // Both the parent (-1) and lower-numbered vertex rows of the same
                            // handle push the insert point below them.
                            if (handle.Equals(h) && val < pointIndex)
                            {
                                lastPointIndex = insertPlace + 1;
                            }
                    }
                        // Stays 0, the top of the grid, only when no row with this handle and a
                        // smaller index exists yet.
                        rows.Insert(lastPointIndex, row);
                    }
                }
             }
            catch (Exception e)
            {
                ZWPrinter.Print(e);
            }
        }
    }
}
