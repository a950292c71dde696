// Stands in for the splicer's own information and its initial values per fiber and sleeve
// (part of the simulated splicer, see Splicer.cs). The fields are its state; other files
// change them (e.g. the firmware version after an upgrade).
//   =INF|ID|ID|...            -> =INF|ID=VALUE|...   IDs: MODELNAME, FIRMVER, SERNUM,
//                                LICENSEDAREA, BOARDVER (two hex digits), STATE (READY when
//                                idle), SOUTHASIALOCALE; an unknown ID -> empty frame
//   ?GETVERSION|GUIDEMESSAGE  -> ?GETVERSION|GUIDEMESSAGE=<version of the guide messages>
//   ?BV                       -> the BLE module's version, bare text (the program keeps the
//                                whole reply); models without BLE (not "+") -> empty frame
//   %SPLINITIAL:<fiber>       -> %SPLINITIAL:<fiber>|FIBERTYPE=<fiber>|ID=VALUE|...
//                                (the '@' a ribbon model's fiber name gets before its digits
//                                is dropped: GI@50 = GI50)
//   %HEATINITIAL:<sleeve>     -> %HEATINITIAL:<sleeve>|SLEEVETYPE=<sleeve>|ID=VALUE|...
//                                (sleeves as 60MM, 40MM); an unknown fiber or sleeve -> empty frame
// Values are in the splicer's text form: numbers with a '.', relative values as STD/+n/-n,
// list values as their English names.
using System.Collections.Generic;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        public string firmwareVersion = "01.40";
        public string serialNumber = "10001";
        public string licensedArea = "JAPAN";
        public string southAsiaLocale = "ENGLISH";
        public byte boardVersion = 0x85;
        public string state = "READY";
        public string guideMessageVersion = "01.00";
        /// <summary>Null for models without a BLE module.</summary>
        public string bleVersion;

        /// <summary>Initial splice values per fiber, and heat values per sleeve: ID to value.</summary>
        public readonly Dictionary<string, Dictionary<string, string>> spliceInitial = new Dictionary<string, Dictionary<string, string>>();
        public readonly Dictionary<string, Dictionary<string, string>> heatInitial = new Dictionary<string, Dictionary<string, string>>();

        partial void RegisterInfo()
        {
            if (modelName.EndsWith("+")) bleVersion = "01.02";

            AddValues(spliceInitial, "SM", "ARCPOWER=STD", "ARCTIME=2000", "CLEAVELIMIT=3.0", "AUTOSTART=ON");
            AddValues(spliceInitial, "MM50", "ARCPOWER=-10", "ARCTIME=1500", "CLEAVELIMIT=3.0", "AUTOSTART=ON");
            AddValues(spliceInitial, "DS", "ARCPOWER=+5", "ARCTIME=2500", "CLEAVELIMIT=2.0", "AUTOSTART=ON");
            AddValues(spliceInitial, "NZ", "ARCPOWER=+5", "ARCTIME=2500", "CLEAVELIMIT=2.0", "AUTOSTART=OFF");
            // ribbon models also know the Japanese name of the multimode fiber
            if (modelName.Contains("R")) spliceInitial["GI50"] = spliceInitial["MM50"];
            AddValues(heatInitial, "60MM", "HEATTIME=30", "HEATTEMP=190");
            AddValues(heatInitial, "40MM", "HEATTIME=20", "HEATTEMP=200");

            On("=INF", (text, raw) => Information(text));
            On("?GETVERSION|GUIDEMESSAGE", (text, raw) => Text(text + "=" + guideMessageVersion));
            On("?BV", (text, raw) => Text(bleVersion));
            On("%SPLINITIAL:", (text, raw) => Initial(text, "%SPLINITIAL:", "FIBERTYPE", spliceInitial));
            On("%HEATINITIAL:", (text, raw) => Initial(text, "%HEATINITIAL:", "SLEEVETYPE", heatInitial));
        }

        static void AddValues(Dictionary<string, Dictionary<string, string>> table, string mode, params string[] values)
        {
            Dictionary<string, string> entry = new Dictionary<string, string>();
            foreach (string value in values)
            {
                entry[value.Split('=')[0]] = value.Split('=')[1];
            }
            table[mode] = entry;
        }

        byte[] Information(string request)
        {
            string[] ids = request.Split('|');
            string reply = ids[0];
            for (int i = 1; i < ids.Length; i++)
            {
                string value;
                switch (ids[i])
                {
                    case "MODELNAME": value = modelName; break;
                    case "FIRMVER": value = firmwareVersion; break;
                    case "SERNUM": value = serialNumber; break;
                    case "LICENSEDAREA": value = licensedArea; break;
                    case "BOARDVER": value = boardVersion.ToString("X2"); break;
                    case "STATE": value = state; break;
                    case "SOUTHASIALOCALE": value = southAsiaLocale; break;
                    default: return null;
                }
                reply += "|" + ids[i] + "=" + value;
            }
            return Text(reply);
        }

        static byte[] Initial(string request, string head, string typeId, Dictionary<string, Dictionary<string, string>> table)
        {
            string mode = request.Substring(head.Length).Replace("@", "");
            Dictionary<string, string> values;
            if (!table.TryGetValue(mode, out values)) return null;

            string reply = request + "|" + typeId + "=" + mode;
            foreach (KeyValuePair<string, string> value in values)
            {
                reply += "|" + value.Key + "=" + value.Value;
            }
            return Text(reply);
        }
    }
}
