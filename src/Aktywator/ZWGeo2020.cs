/*
 * Builds an Apka from a License.ZWGeo object and a Ver2020 object.
 */
using License;

namespace Aktywator
{
    public class ZWGeo2020 : Apka
    {
        public ZWGeo2020()
            : base(new License.ZWGeo(),new Ver2020())
        { }

    }
}
