/*
 * Shows a modal dialog that edits the QUATEZO settings in a property grid. The current settings
 * are copied into a QUATEZO_Settings, wrapped in a QUATEZO_Settings_View and shown. Save writes
 * the view's values back through QUATEZO_Current_Settings, while Cancel closes and drops every
 * edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Library;

namespace QUATEZO
{
    //----------------------------------------------------------------------
    public class QUATEZO_Settings_dlg : Form
    {
        public QUATEZO_Settings_dlg()
        {
            // The controls must exist before InitLabels and InitParameters set their text and
            // content.
            InitializeComponent();
            InitLabels();
            InitParameters();
        }
        private void InitParameters()
        {
            // The dialog edits a view wrapped around a copy of the current settings; nothing is
            // stored until Save.
            QUATEZO_Settings settings = new QUATEZO_Settings();
            // Works on a copy, so edits made in the grid leave the stored settings untouched until
            // Save.
            settings.SetValues(new QUATEZO_Current_Settings().GetSettings());
            QUATEZO_Settings_View sv = new QUATEZO_Settings_View(settings);

            Properties.SelectedObject = sv;
           

            // The keys must match the category and property names on QUATEZO_Settings_View, or the
            // labels do not apply.
            Properties.SetCategoryLabel("IDS_ViewCategoryLabel", QUATEZO_Txt.Get("IDS_ViewCategoryLabel"));
            Properties.SetCategoryLabel("IDS_ExportCategoryLabel", QUATEZO_Txt.Get("IDS_ExportCategoryLabel"));
            Properties.SetItemLabel("DecSeparator", QUATEZO_Txt.Get("IDS_DecSeparator"));
            Properties.SetItemLabel("DecPlaces", QUATEZO_Txt.Get("IDS_DecPrecision"));
            Properties.SetItemLabel("ColumnSeparator", QUATEZO_Txt.Get("IDS_ColumnSeparator"));
            Properties.SetDescription("DecSeparator", QUATEZO_Txt.Get("IDS_DecSeparator"));
            Properties.SetDescription("DecPlaces", QUATEZO_Txt.Get("IDS_DecPrecision"));
            Properties.SetDescription("ColumnSeparator", QUATEZO_Txt.Get("IDS_ColumnSeparator"));
            // Replaces the NoSort set in InitializeComponent, so the two labelled categories show
            // as groups.
            Properties.PropertySort = PropertySort.Categorized;
        }
        private void InitLabels()
        {
            Save_btn.Text = QUATEZO_Txt.Get("IDS_Save");
            Cancel_btn.Text = QUATEZO_Txt.Get("IDS_Cancel");
            Text = QUATEZO_Txt.Get("IDS_SettingsLabel");           
        }

        private void Cancel_btn_Click(object sender, EventArgs e)
        {
            // Closes without saving, so the edited copy is thrown away.
            Close();
        }

        private void Save_btn_Click(object sender, EventArgs e)
        {
            // Writes before closing, so the stored values are already updated when the caller
            // regains control.
            SaveMem();
            Close();
        }

        private void SaveMem()
        {
            
            // The cast holds because InitParameters is the only code here that sets
            // SelectedObject.
            QUATEZO_Settings_View sv = (QUATEZO_Settings_View)Properties.SelectedObject;
            QUATEZO_Current_Settings mem = new QUATEZO_Current_Settings();
            // The settings are written through QUATEZO_Current_Settings, the same store that
            // InitParameters reads.
            mem.SetValues(sv.GetSettings());
        }

        private void OnLoad(object sender, EventArgs e)
        {

        }
        //----------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //----------------------------------------------------------------------
        #region COMPONENTS DESIGNER
        private System.ComponentModel.IContainer components;
        private Button Cancel_btn;
        private Button Save_btn;
        private QUATEZO_Settings_Properties Properties;
        private void InitializeComponent()
        {
            this.Cancel_btn = new Button();
            this.Save_btn = new Button();
            this.Properties = new QUATEZO_Settings_Properties();
            this.SuspendLayout();
            // 
            // Cancel_btn
            // 
            this.Cancel_btn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Cancel_btn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Cancel_btn.Location = new System.Drawing.Point(304, 226);
            this.Cancel_btn.Name = "Cancel_btn";
            this.Cancel_btn.Size = new System.Drawing.Size(75, 23);
            this.Cancel_btn.TabIndex = 0;
            this.Cancel_btn.Text = "__cancel";
            this.Cancel_btn.UseVisualStyleBackColor = true;
            this.Cancel_btn.Click += new System.EventHandler(this.Cancel_btn_Click);
            // 
            // Save_btn
            // 
            this.Save_btn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Save_btn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Save_btn.Location = new System.Drawing.Point(223, 226);
            this.Save_btn.Name = "Save_btn";
            this.Save_btn.Size = new System.Drawing.Size(75, 23);
            this.Save_btn.TabIndex = 1;
            this.Save_btn.Text = "__save";
            this.Save_btn.UseVisualStyleBackColor = true;
            this.Save_btn.Click += new System.EventHandler(this.Save_btn_Click);
            // 
            // Properties
            // 
            this.Properties.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.Properties.Location = new System.Drawing.Point(12, 12);
            this.Properties.Name = "Properties";
            this.Properties.PropertySort = PropertySort.NoSort;
            this.Properties.Size = new System.Drawing.Size(367, 208);
            this.Properties.TabIndex = 2;
            // 
            // QUATEZO_Settings_dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 261);
            this.Controls.Add(this.Properties);
            this.Controls.Add(this.Save_btn);
            this.Controls.Add(this.Cancel_btn);
            this.Name = "QUATEZO_Settings_dlg";
            this.Text = "QUATEZO_Settings_dlg";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
        #endregion
    }
    //------------------------------
}
