/*
 * Shows point attributes in a grid inside a palette and passes what the user does on to the rest
 * of the program. A cell edit goes out through the modificator delegate as the row id, the column
 * name and the new text. A click on a select button goes out through selector with the row's id.
 * The host sets both delegates after construction. Column setup, formatting, sorting and hiding
 * are handed to the static QUATEZO_Grid helpers. This class keeps the column-header context menu,
 * and the host calls OnClose to store the column layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using System.Drawing.Printing;
using ZWGeo;

namespace QUATEZO
{
	/// <summary>
	/// Palette of point attributes. The host wires up modificator to write cell edits back and selector
	/// to pick an entity by id.
	/// </summary>
	public class QUATEZO_Paleta : UserControl
    {
        /// <summary>
        /// Called with the row id, the column name and the new value as text. While it is null,
        /// edits stay in the grid only.
        /// </summary>
        public ModificatorPointer modificator;
        /// <summary>
        /// Called with the value of the row's COLUMN_ID_NAME cell when that row's select button is
        /// clicked.
        /// </summary>
        public EntitySelectorPointer selector;
        //-----------------------------------------------------------------
        public QUATEZO_Paleta()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because Grid is created there.
            QUATEZO_Grid.InitColumns(Grid);
            ToolTip_add_btn.SetToolTip(Add_btn, QUATEZO_Txt.Get("IDS_Add_Tooltip"));

            // Header menu: hide the clicked column; the submenu lists the hidden ones to show again.
            ToolStripMenuItem hideItem = new ToolStripMenuItem(QUATEZO_Txt.Get("IDS_ColumnHide"));
            // The handler finds the column under the menu's own position, so this item works only
            // when the menu has been opened over a header.
            hideItem.Click += new EventHandler(this.OnClick_HideColumn);
            ColumnEdit_mnu.Items.Add(hideItem);

            ToolStripMenuItem showItem = new ToolStripMenuItem(QUATEZO_Txt.Get("IDS_ColumnShow"));
            // A fixed Name, unlike the translated text, stays the same in every language.
            showItem.Name = "IDS_ColumnShow";
            ColumnEdit_mnu.Items.Add(showItem);
        }
        //-----------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // Disposes only the container's components, here the tooltip and the context menu, and
            // only on an explicit Dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }       
        //-----------------------------------------------------------------
        #region COMPONENTS DESIGNER
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Add_btn;
        private System.Windows.Forms.Button Clear_btn;

        private ToolTip ToolTip_add_btn;
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the grid directly.
        /// </summary>
        internal DataGridView Grid;
        private Button Settings_btn;
        private ContextMenuStrip ColumnEdit_mnu;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Grid = new DataGridView();
            this.Add_btn = new Button();
            this.Clear_btn = new Button();
            this.ToolTip_add_btn = new ToolTip(this.components);
            this.Settings_btn = new Button();
            this.ColumnEdit_mnu = new ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // Grid
            // 
            this.Grid.AllowUserToAddRows = false;
            this.Grid.AllowUserToOrderColumns = true;
            this.Grid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.Grid.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Grid.Location = new System.Drawing.Point(0, 33);
            this.Grid.Name = "Grid";
            this.Grid.Size = new System.Drawing.Size(380, 295);
            this.Grid.TabIndex = 0;
            this.Grid.CellClick += OnCellClick;
            this.Grid.CellFormatting += new DataGridViewCellFormattingEventHandler(this.OnCellFormatting);
            this.Grid.CellValueChanged += new DataGridViewCellEventHandler(this.OnCellValueChanged);
            this.Grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.OnColumnClick);
            this.Grid.Sorted += OnSorted;
            this.Grid.SortCompare += new DataGridViewSortCompareEventHandler(this.OnSortCompare);
            this.Grid.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);

            // 
            // Add_btn
            // 
            this.Add_btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Add_btn.ForeColor = System.Drawing.Color.Green;
            this.Add_btn.Location = new System.Drawing.Point(3, 3);
            this.Add_btn.Name = "Add_btn";
            this.Add_btn.Size = new System.Drawing.Size(26, 23);
            this.Add_btn.TabIndex = 1;
            this.Add_btn.Text = "+";
            this.Add_btn.UseVisualStyleBackColor = true;
            this.Add_btn.Click += new System.EventHandler(Add_btn_OnClick);
            // 
            // Clear_btn
            // 
            this.Clear_btn.ForeColor = System.Drawing.Color.Red;
            this.Clear_btn.Location = new System.Drawing.Point(35, 3);
            this.Clear_btn.Name = "Clear_btn";
            this.Clear_btn.Size = new System.Drawing.Size(26, 23);
            this.Clear_btn.TabIndex = 2;
            this.Clear_btn.Text = "x";
            this.Clear_btn.UseVisualStyleBackColor = true;
            this.Clear_btn.Click += new EventHandler(Clear_btn_OnClick);
            // 
            // Settings_btn
            // 
            this.Settings_btn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.Settings_btn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Settings_btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Settings_btn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Settings_btn.Location = new System.Drawing.Point(354, 3);
            this.Settings_btn.Name = "Settings_btn";
            this.Settings_btn.Size = new System.Drawing.Size(26, 23);
            this.Settings_btn.TabIndex = 3;
            this.Settings_btn.Text = "#";
            this.Settings_btn.UseVisualStyleBackColor = false;
            this.Settings_btn.Click += new System.EventHandler(this.Settings_btn_Click);
            // 
            // ColumnEdit_mnu
            // 
            this.ColumnEdit_mnu.Name = "ColumnEdit_mnu";
            this.ColumnEdit_mnu.Size = new System.Drawing.Size(61, 4);

            //-----------------------------------------------------------------
            // QUATEZO_Paleta
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.Controls.Add(this.Settings_btn);
            this.Controls.Add(this.Clear_btn);
            this.Controls.Add(this.Add_btn);
            this.Controls.Add(this.Grid);
            this.Name = "QUATEZO_Paleta";
            this.Size = new System.Drawing.Size(383, 328);
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            this.ResumeLayout(false);
        }



        #endregion
        //-----------------------------------------------------------------


        #region EVENT_HANDLERS
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // With no modificator attached there is nowhere to write the change, so it is dropped.
            if (modificator == null) return;
            // A header cell's change comes with RowIndex -1 and names no object.
            if (e.RowIndex < 0) return;
            // Read-only cells are skipped, so only cells the user may edit are written back.
            if (Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
               return;

            // The object id is taken from the first column by position, whatever that column's
            // name.
            object id = Grid.Rows[e.RowIndex].Cells[0].Value;
            object value = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            string column = Grid.Columns[e.ColumnIndex].Name;
            // A row with no id, or a cell cleared to null, is not written back.
            if (id == null) return;
            if (value == null) return;

            // The value is sent as text, so a numeric cell arrives as its ToString form.
            modificator(id.ToString(), column, value.ToString());
        }
        //-----------------------------------------------------------------
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Runs for every painted cell, so settings changed elsewhere take effect on the next
            // repaint.
            QUATEZO_Grid.OnCellFormatting(Grid, sender, e);
        }
        //-----------------------------------------------------------------
        private void Add_btn_OnClick(object sender, EventArgs e)
        {
            // Adding rows is left to the command, and the grid itself is not touched here.
            ZWGeo_Commands.QUATEZO_Add();
        }
        //-----------------------------------------------------------------
        private void Clear_btn_OnClick(object sender, EventArgs e)
        {
            Grid.Rows.Clear();
            Grid.Columns.Clear();
            // Clearing also removes the columns, so they are rebuilt to give the same layout the
            // constructor makes.
            QUATEZO_Grid.InitColumns(Grid);
        }
        //-----------------------------------------------------------------
        private void Settings_btn_Click(object sender, EventArgs e)
        {
            // The settings dialog is modal, so Refresh runs only after it has closed.
            ZWGeo_Commands.QUATEZO_Settings();
            // Refresh repaints with the possibly changed settings, because formatting is applied
            // in OnCellFormatting.
            Grid.Refresh();
        }
        //-----------------------------------------------------------------
        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Clicks in the select column are handled here, and clicks in any other column are
            // passed to QUATEZO_Grid.
            if (e.ColumnIndex == grid.Columns[QUATEZO_Grid.COLUMN_SELECT].Index)
            {
                // A click on the header row has RowIndex -1 and has no id to select.
                if (e.RowIndex < 0) return;
                DataGridViewCell clickedCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Only button cells fire the selector, so other cell types in this column ignore
                // clicks.
                if (clickedCell is DataGridViewButtonCell)
                {
                    string id = grid.Rows[e.RowIndex].Cells[QUATEZO_Grid.COLUMN_ID_NAME].Value.ToString();
                    selector(id);
                }
            }
            else
            { 
                QUATEZO_Grid.OnCellClick(Grid, sender, e); 
            }
            
        }
        //-----------------------------------------------------------------
        private void OnColumnClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The right button opens the column menu and the left button goes to the grid helper.
            // Other buttons do nothing.
            if (e.Button == MouseButtons.Right) OnColumnRightClick(Grid, sender, e);
            if (e.Button == MouseButtons.Left) QUATEZO_Grid.OnColumnLeftClick(Grid, sender, e);
        }
        //-----------------------------------------------------------------
        private void OnColumnRightClick(DataGridView grid, object sender, DataGridViewCellMouseEventArgs e)
        {
            // The hit test uses the current cursor position, the same point where the menu is
            // shown further down.
            Point tempPoint = grid.PointToClient(Cursor.Position);
            DataGridView.HitTestInfo tempHitTest = grid.HitTest(tempPoint.X, tempPoint.Y);

            //-----------------------------------------------------------------
            
            DataGridViewColumn expColumn = grid.Columns[QUATEZO_Grid.COLUMN_EXPAND];
            // The collapse entry is offered only when the grid has an expand column, because a
            // missing name gives null here.
            if (expColumn != null)
            {
                if (tempHitTest.ColumnIndex == expColumn.Index)
                {
                    // The entry's Name is its translated text, and that Name is the key for both
                    // Contains and Remove, so the entry is added only once.
                    if (!QUATEZO_Columns_Menu.Contains(ColumnEdit_mnu, QUATEZO_Txt.Get("IDS_CollapseAllCoordinates")))
                    {
                        ToolStripSeparator separator = new ToolStripSeparator();
                        separator.Name = "ID_SEPARATOR";
                        ColumnEdit_mnu.Items.Add(separator);

                        ToolStripButton resetButton = new ToolStripButton();
                        resetButton.Name = QUATEZO_Txt.Get("IDS_CollapseAllCoordinates");
                        resetButton.Text = QUATEZO_Txt.Get("IDS_CollapseAllCoordinates");
                        ColumnEdit_mnu.Items.Add(resetButton);
                        resetButton.Click += new EventHandler(this.CollapseCoordinates);
                    }
                }
                else
                {
                    // Opening the menu over any other column removes the separator and the
                    // collapse entry, so they appear only over the expand column.
                    QUATEZO_Columns_Menu.Remove(ColumnEdit_mnu, "ID_SEPARATOR");
                    QUATEZO_Columns_Menu.Remove(ColumnEdit_mnu, QUATEZO_Txt.Get("IDS_CollapseAllCoordinates"));
                }
            }

            // Shown at the cursor, so OnClick_HideColumn can later find the clicked column from
            // the menu's location.
            ColumnEdit_mnu.Show(Cursor.Position);
        }
        //-----------------------------------------------------------------
        private void CollapseCoordinates(object sender, EventArgs e)
        {
            // The name suggests collapse, but the call toggles through ExpandCollapseCoordinates.
            QUATEZO_Grid.ExpandCollapseCoordinates(Grid);
        }
        //-----------------------------------------------------------------
        private void OnClick_HideColumn(object sender, EventArgs e)
        {
            // The menu's top-left corner is where it was opened, which is over the right-clicked
            // header, so the hit test gives that column.
            Point tempPoint = Grid.PointToClient(ColumnEdit_mnu.Bounds.Location);
            DataGridView.HitTestInfo tempHitTest = Grid.HitTest(tempPoint.X, tempPoint.Y);
            AddToHiddenColumns(Grid.Columns[tempHitTest.ColumnIndex]);
        }
        //-----------------------------------------------------------------
        private void AddToHiddenColumns(DataGridViewColumn dataGridViewColumn)
        {
            // The column is hidden first, and then a menu button is made so the user can bring it
            // back.
            QUATEZO_Grid.HideColumn(Grid, dataGridViewColumn.Index);

            ToolStripButton toolStripButton = new ToolStripButton();

            QUATEZO_Columns_Menu.Add(ColumnEdit_mnu, toolStripButton, Grid.Columns[dataGridViewColumn.Index]);
            // Each hidden column gets its own button, and ShowColumn finds the column again from
            // the button's text.
            toolStripButton.Click += new EventHandler(this.ShowColumn);
        }
        //-----------------------------------------------------------------------
        private void ShowColumn(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // The column is found by its label, the text that QUATEZO_Columns_Menu gave the
            // button.
            QUATEZO_Grid.ShowColumnByLabel(Grid, button.Text);
            // Once the column is visible again its button is removed, so the menu lists only
            // hidden columns.
            QUATEZO_Columns_Menu.Remove(ColumnEdit_mnu, button);
        }
        //-----------------------------------------------------------------------
        internal void OnClose()
        {
	        // Saves the order and visibility of the columns so a later palette can restore them.
	        QUATEZO_ColumnState_mem.Save(Grid.Columns);
        }
        //-----------------------------------------------------------------
        private void OnSorted(object sender, EventArgs e) 
        {
            // A sort moves rows one by one, so the polyline rows are regrouped afterwards.
            QUATEZO_Grid.ReorderPolylines(Grid);
        }
        //-----------------------------------------------------------------
        private void OnSortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Compares cell values as numbers, so for example 10 sorts after 9 rather than before
            // 2.
            QUATEZO_Grid.NumericSorter(Grid, sender, e);
        }
        //-----------------------------------------------------------------
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A typed text that the cell can't take is reported and the cell put back.
            ZWPrinter.Print(e.Exception);
            // Cancelling the edit puts back the cell's previous value, so the grid stays valid.
            Grid.CancelEdit();
        }
        //-----------------------------------------------------------------
        #endregion
        //-----------------------------------------------------------------
    }
}
