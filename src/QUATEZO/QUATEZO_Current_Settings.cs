/*
 * Holds one process-wide settings object and a property-grid view over it.
 * QUATEZO_Current_Settings keeps the settings in a static field. The first instance built fills
 * that field with defaults, and later instances reuse it, so SetValues through any instance
 * changes the shared state. QUATEZO_Settings_View wraps a given settings object and exposes its
 * separators and precision as properties, tagged with resource-key strings for name, category and
 * description.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using System.Windows.Forms;
using System.ComponentModel;

namespace QUATEZO
{
    internal class QUATEZO_Current_Settings
    {
        /// <summary>
        /// Static, so every instance reads and writes the same object; it stays null until the
        /// first constructor call.
        /// </summary>
        static private QUATEZO_Settings _sets;

        public QUATEZO_Current_Settings() 
        {
            // Only the first construction creates and defaults the settings, so a later one keeps
            // values already set through SetValues.
            if (!IsInitialized())
            {
                _sets = new QUATEZO_Settings ();
                _sets.SetValues (new QUATEZO_Default_Settings ());
            }
        }

        public void SetValues (QUATEZO_Settings sets)
        {
            // Calls SetValues on the shared object rather than swapping the reference, so objects
            // earlier returned by GetSettings stay the ones in use.
            _sets.SetValues (sets);
        }

        private bool IsInitialized()
        {
            if (_sets == null)
                return false;

            return true;
        }


        internal QUATEZO_Settings GetSettings()
        {
            // Hands out the shared instance itself, so changes a caller makes reach every holder.
            return _sets;
        }
    }

    public class QUATEZO_Settings_View
    {
        protected const string VIEW_CAT = "IDS_ViewCategoryLabel";
        protected const string EXPORT_CAT = "IDS_ExportCategoryLabel";

        protected const string DECSEPARATOR_DESCRIPTION = "IDS_Dec_Separator_Dscription";
        protected const string DECSEPARATOR_NAME = "IDS_Dec_Separator_Name";
        protected const string DECPLACES_DESCRIPTION = "IDS_Dec_Places_Dscription";
        protected const string DECPLACES_NAME = "IDS_Dec_Places_Name";
        protected const string COLUMN_DESCRIPTION = "IDS_Column_Separator_Dscription";
        protected const string COLUMN_NAME = "IDS_Column_Separator_Name";

        private QUATEZO_Settings _sets;

        public QUATEZO_Settings_View(QUATEZO_Settings sts)
        {
            // The view keeps the reference it is given, and each property setter writes straight
            // into that settings object.
            _sets = sts;
        }

        #region VIEW

       [DisplayName(DECSEPARATOR_NAME)]
        [Category(VIEW_CAT)]
        [Description(DECSEPARATOR_DESCRIPTION)]
        public string DecSeparator
        {
            get { return _sets.DecimalSeparator; }
            set {_sets.DecimalSeparator = value;}
        }

        
        [DisplayName(DECPLACES_NAME)]
        [Category(VIEW_CAT)]
        [Description(DECPLACES_DESCRIPTION)]
       public int DecPlaces
        {
            get { return _sets.DecimalPrecision; }
            set { _sets.DecimalPrecision = value; }
        }

        #endregion

        #region EXPORT

        [Category(EXPORT_CAT)]
        [Description(COLUMN_DESCRIPTION)]
        [DisplayName(COLUMN_NAME)]
        public string ColumnSeparator
        {
            get { return _sets.ColumnSeparator; }
            set { _sets.ColumnSeparator = value; }
        }

        #endregion

        internal QUATEZO_Settings GetSettings()
        {
            return _sets;
        }
    }
}
