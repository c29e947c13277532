/*
 * Holds an application entry made of a name, a version and a component, plus two component types:
 * one whose hash is a fixed string and one whose text form is empty.
 */
namespace License
{
    /// <summary>
    /// GetHash computes nothing; it returns the string passed to the constructor, or the empty
    /// string set by the parameterless constructor.
    /// </summary>
    public class FixedValueAppComponent : AppComponent
    {
        private string _val;
        public FixedValueAppComponent()
        {
            _val = "";
        }
        public FixedValueAppComponent(string val)
        {
            _val = val;
        }
        public override string GetHash()
        {
            return _val;
        }
    }
    public class ModuleComponent : AppComponent
    {
        public ModuleComponent() : base() { }
    }
    public class FullModule : ModuleComponent
    {
        public override string ToString()
        {
            return "";
        }
    }
    public class Apka
    {
        protected AppName _app;
        protected AppVer _ver;
        protected AppComponent _module;
        /// <summary>
        /// Copies only the three references, so the new entry shares its name, version and
        /// component objects with the source; a later SetModule on either one replaces only that
        /// instance's field.
        /// </summary>
        public Apka(Apka app)
        {
            _app = app._app;
            _ver = app._ver;
            _module = app._module;
        }
        public Apka(AppName app, AppVer ver)
        {
            _app = app;
            _ver = ver;
            // When no component is given, each entry gets its own new FullModule.
            _module = new FullModule();
        }
        public Apka(AppName app, AppVer ver, AppComponent module)
        {
            _app = app;
            _ver = ver;
            _module = module;
        }
        public AppName GetApp()
        {
            return _app;
        }
        public AppVer GetVersion()
        {
            return _ver;
        }
        public AppComponent GetModule()
        {
            return _module;
        }
        /// <summary>
        /// Internal, so only code in the same assembly can swap the component after construction.
        /// </summary>
        internal void SetModule(AppComponent appComponent)
        {
            _module = appComponent;
        }
    }
}
