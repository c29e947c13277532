namespace License
{
    /// <summary>
    /// Names an application; its hash stands for it in a licence code and its text in the registry
    /// path.
    /// </summary>
    public abstract class AppName : AppComponent
    {
        protected AppName() { }
    }

    /// <summary>
    /// Names an application's version, as AppName does.
    /// </summary>
    public abstract class AppVer : AppComponent
    {
        protected AppVer() { }
    }

    public class ZWGeo : AppName
    {
        public override string GetHash() { return "ZG"; }
        public override string ToString() { return "ZWGeo"; }
    }

    public class Ver2020 : AppVer
    {
        public override string GetHash() { return "20"; }
        public override string ToString() { return "2020"; }
    }
}
