using System;
using System.Linq;
using Library;

namespace License
{
    /// <summary>
    /// A licence code of 16 characters in four fields of 4, "AAVV MMMM TPPP SSSS" without spaces:
    /// AA the application's hash and VV its version's; MMMM the module, "0000" for the whole
    /// application; T the licence type's one-letter hash; PPP the period of a time or test licence
    /// in days, in hex; SSSS the checksum, the sum of the character codes of the first 12
    /// characters, in hex, modulo 0x10000.
    /// </summary>
    public class CodeExploded
    {
        private const int FIELD_LENGTH = 4;
        private const string FULL_MODULE = "0000";

        private string _code;
        private string[] _fields;

        public CodeExploded(string code)
        {
            _code = code ?? "";
            _fields = UI_String.Split(_code, FIELD_LENGTH).ToArray();
        }

        /// <summary>
        /// Runs every parse step; any CodeError or a malformed field makes the code invalid.
        /// </summary>
        public bool IsValid()
        {
            if (_code.Length != 4 * FIELD_LENGTH) return false;
            try
            {
                GetApp();
                GetTime();
                CheckSum();
                return true;
            }
            catch (CodeError) { return false; }
            catch (FormatException) { return false; }
        }

        public Apka GetApp()
        {
            Apka[] known = { new Aktywator.ZWGeo2020() };
            foreach (Apka app in known)
            {
                if (!_fields[0].Equals(app.GetApp().GetHash() + app.GetVersion().GetHash())) continue;
                if (_fields[1].Equals(FULL_MODULE)) return new Apka(app);
                return new Apka(app.GetApp(), app.GetVersion(), new FixedValueAppComponent(_fields[1]));
            }
            throw new CodeForNoneOfApplicationError();
        }

        public LicTypes GetLicType()
        {
            LicTypes[] types = { new LicCommercial(), new LicReseller(), new LicEdu(), new LicTime(), new LicTest() };
            LicTypes type = types.FirstOrDefault(t => _fields[2].StartsWith(t.GetHash()));
            if (type == null) throw new CodeTypeError();
            return type;
        }

        public TimeLicComponent GetTime()
        {
            LicTypes type = GetLicType();
            if (type is LicTime || type is LicTest)
                return new TimeBoxedLic((int)UIMath.HexToDec(_fields[2].Substring(1)));
            return new UnlimitedLic();
        }

        private void CheckSum()
        {
            long sum = _code.Substring(0, 3 * FIELD_LENGTH).Sum(c => (long)c);
            if (UIMath.HexToDec(_fields[3]) != sum % 0x10000) throw new CodeChecksummError();
        }

        public override string ToString()
        {
            return _code;
        }
    }
}
