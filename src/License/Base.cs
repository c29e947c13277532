/*
 * Models a license as a type object picked from a code string. Each concrete LicTypes subclass
 * reports a one-letter hash through GetHash. CodeComponent wraps the code and returns LicUnknown
 * when that code reports itself invalid; otherwise it hands type, time and string form to the
 * wrapped code.
 */
using System;
using System.Windows.Forms;
using ZwSoft.ZwCAD.EditorInput;

namespace License
{

    public abstract class AppComponent
    {
        protected AppComponent () { }
        /// <summary>
        /// Subclasses without an override, such as LicUnknown, inherit this empty default instead
        /// of a letter.
        /// </summary>
        public virtual string GetHash() { return ""; }
    }

    public abstract class LicTypes : AppComponent
    {
        protected LicTypes() { }
    }

    public class LicCommercial : LicTypes
    {
        public LicCommercial() { }
        public override string GetHash() { return "K"; }
    }

    public class LicReseller : LicTypes
    {
        public LicReseller() { }
        public override string GetHash() { return "R"; }
    }

    public class LicEdu : LicTypes
    {
        public LicEdu() { }
        public override string GetHash() { return "E"; }
    }

    public class LicTime : LicTypes
    {
        private int _licPeriod;

        public LicTime() { _licPeriod = 0; }
        /// <summary>
        /// The period is only stored; GetHash returns "C" whatever its value.
        /// </summary>
        public LicTime(int licPeriod) { _licPeriod = licPeriod; }
        
        public override string GetHash() { return "C"; }
    }

    public class LicTest : LicTypes
    {
        public LicTest() { }
      
        public override string GetHash() { return "T"; }
    }

    public class LicUnknown : LicTypes
    {
        public LicUnknown() { }
    }

    public class CodeComponent : AppComponent
    {
        private CodeExploded _code;

        public CodeComponent() 
        { 
            // Wraps an empty code so that _code is set for every later call.
            _code = new CodeExploded("");
        }

        public CodeComponent(string theCode)
        {
            _code = new CodeExploded(theCode);
        }

        //Returns a child object of the "Licence Type" class
        public LicTypes GetLicType()
        {
            // An invalid code gets LicUnknown here and never reaches _code.GetLicType.
            if (!_code.IsValid())
                return new LicUnknown();

            return _code.GetLicType ();
        }

        public TimeLicComponent GetTime ()
        {
            // Unlike GetLicType, this makes no validity check before handing off.
            return _code.GetTime ();
        }

        public override string ToString()
        {
            return _code.ToString();
        }
    }
}
