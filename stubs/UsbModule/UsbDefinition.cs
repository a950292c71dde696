// Stands in for the definitions of the splicer's USB driver library (UsbModule.UsbDefinition):
// the two products the splicer enumerates as, and where this stand-in finds the "USB bus".
// The bus is TCP on 127.0.0.1; the port comes from the environment variable FSM_SPLICER_PORT.
using System;

namespace UsbModule.UsbDefinition
{
    /// <summary>
    /// The product the splicer enumerates as. It says so in the first frame after connecting:
    /// ASCII "NORMAL" or "PCUG".
    /// </summary>
    public enum UsbDeviceMode
    {
        NORMAL,
        PCUG
    }

    public static class UsbBus
    {
        public const string HOST = "127.0.0.1";
        public const string ENV_PORT = "FSM_SPLICER_PORT";
        public const int DEFAULT_PORT = 50070;

        /// <summary>
        /// Read on every use, so a change of the variable takes effect at the next poll.
        /// </summary>
        public static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable(ENV_PORT), out port) ? port : DEFAULT_PORT;
            }
        }
    }
}
