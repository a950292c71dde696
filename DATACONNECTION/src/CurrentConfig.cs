/*
 * Holds process-wide state in static fields: the culture captured at startup, the user type, an
 * 80S flag with a getter, and an upgrade-in-progress flag.
 */
using System.Globalization;

namespace DATACONNECTION
{
    static class CurrentConfig
    {
        static public CultureInfo currentCulture;

        public enum EnUserType { USER_NORMAL = 0, USER_AGENT = 1 }

        static public EnUserType userType_;

        static public bool isFor80S_;
        static public bool isFor80S
        {
            get { return isFor80S_; }
        }

        static public bool isDoingUpgrade = false;
    }
}
