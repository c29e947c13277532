using System;

namespace License
{
    /// <summary>
    /// How long a licence lasts.
    /// </summary>
    public abstract class TimeLicComponent : AppComponent
    {
        protected TimeLicComponent() { }
    }

    public class UnlimitedLic : TimeLicComponent
    {
        public UnlimitedLic() { }
    }

    /// <summary>
    /// A licence of a number of days, counted from the installation date.
    /// </summary>
    public class TimeBoxedLic : TimeLicComponent
    {
        private int _licPeriod;
        private DateTime _instalationDate;

        public TimeBoxedLic(int licPeriod) { _licPeriod = licPeriod; }

        public void SetInstalationDate(DateTime instalationDate) { _instalationDate = instalationDate; }

        public int getLicensePeriod() { return _licPeriod; }

        public DateTime ExpirationDate() { return _instalationDate.AddDays(_licPeriod); }
    }
}
