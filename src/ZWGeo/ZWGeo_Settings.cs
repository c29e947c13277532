/*
 * Holds the height, prefix and suffix settings, and SetValues copies all three from another
 * instance.
 */
namespace ZWGeo
{
    public class ZWGeo_Settings
    {
        public double FM_Height { get; set; }
        public string FM_Prefix{ get; set;}
        public string FM_Suffix { get; set; }
        //------------------------------
        public virtual void SetValues(ZWGeo_Settings sets)
        {
            // The values are copied field by field. SetValues is virtual so a derived class can
            // copy its own fields too, and sets must not be null.
            FM_Height=sets.FM_Height;
            FM_Prefix=sets.FM_Prefix;
            FM_Suffix=sets.FM_Suffix;
        }
    }
}
