// Stands in for the splice, heat and other settings the splicer keeps, and for its stored splice
// records (part of the simulated splicer, see Splicer.cs). What the program sets is kept until the
// simulator ends.
//   %SPL-n               -> %SPL-n|FIBERTYPE=<fiber>|ID=VALUE|...   splice mode n (1..100): the
//                           fibers of Splicer.Info.cs with their initial values, then BLANK modes
//   #SPL-n|ID=VALUE|...  -> #SPL-n; the values are kept for mode n (one mode per request);
//                           an unknown mode or an item without '=' -> empty frame, nothing kept
//   %HEAT-n, #HEAT-n     -> the same for heater mode n (1..30), SLEEVETYPE=<sleeve> (60MM, 40MM)
//   %UTY, #UTY|...       -> the same for the one set of other settings
//   =MEM|COUNT           -> =MEM|COUNT=<number of splice records>
//   =MEM|DATA-n          -> =MEM|DATA-n|DATE=yyyyMMdd|LOSS=<dB>|ERROR=<code>   record n (1..count),
//                           generated from n; ribbon models (an R in the name) give LOSS and ERROR
//                           for each of 4 fibers, comma-separated; an unknown n -> empty frame
// Values are in the text form of Splicer.Info.cs; error codes as in Splicer.Images.cs.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        public const int SPLICE_MODES = 100;
        public const int HEAT_MODES = 30;
        const int RIBBON_FIBERS = 4;
        static readonly string[] SPLICE_ERRORS = { "NOERROR", "NOERROR", "L-Bad Fiber Position", "NOERROR", "Too Long Fiber" };

        /// <summary>Settings per mode ("SPL-3", "HEAT-1", "UTY"): ID to value.</summary>
        public readonly Dictionary<string, Dictionary<string, string>> settings = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>Number of stored splice records, counted from 1.</summary>
        public int storedSplices = 5;

        partial void RegisterParameters()
        {
            AddModes("SPL-", SPLICE_MODES, "FIBERTYPE", spliceInitial);
            AddModes("HEAT-", HEAT_MODES, "SLEEVETYPE", heatInitial);
            AddValues(settings, "UTY", "BUZZER=ON", "OWNER=ELNOZO", "POWERSAVE=10", "MAINTENANCEDATE=20240401");

            foreach (string head in new string[] { "SPL-", "HEAT-", "UTY" })
            {
                On("%" + head, (text, raw) => GetSettings(text));
                On("#" + head, (text, raw) => SetSettings(text));
            }
            On("=MEM|COUNT", (text, raw) => Text(text + "=" + storedSplices));
            On("=MEM|DATA-", (text, raw) => Record(text));
        }

        void AddModes(string head, int count, string typeId, Dictionary<string, Dictionary<string, string>> initial)
        {
            List<string> types = new List<string>(initial.Keys);
            for (int n = 1; n <= count; n++)
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                values[typeId] = (n <= types.Count) ? types[n - 1] : "BLANK";
                if (n <= types.Count)
                {
                    foreach (KeyValuePair<string, string> value in initial[types[n - 1]]) values[value.Key] = value.Value;
                }
                settings[head + n] = values;
            }
        }

        byte[] GetSettings(string request)
        {
            Dictionary<string, string> values;
            if (!settings.TryGetValue(request.Substring(1), out values)) return null;

            string reply = request;
            foreach (KeyValuePair<string, string> value in values)
            {
                reply += "|" + value.Key + "=" + value.Value;
            }
            return Text(reply);
        }

        byte[] SetSettings(string request)
        {
            string[] items = request.Split('|');
            Dictionary<string, string> values;
            if (!settings.TryGetValue(items[0].Substring(1), out values)) return null;
            for (int i = 1; i < items.Length; i++)
            {
                if (items[i].IndexOf('=') < 0) return null;
            }
            for (int i = 1; i < items.Length; i++)
            {
                int equal = items[i].IndexOf('=');
                values[items[i].Substring(0, equal)] = items[i].Substring(equal + 1);
            }
            return Text(items[0]);
        }

        byte[] Record(string request)
        {
            int n;
            if (!int.TryParse(request.Substring("=MEM|DATA-".Length), out n) || n < 1 || n > storedSplices) return null;

            int fibers = modelName.Contains("R") ? RIBBON_FIBERS : 1;
            string[] loss = new string[fibers];
            string[] error = new string[fibers];
            for (int f = 0; f < fibers; f++)
            {
                loss[f] = ((n + f) % 7 * 0.01).ToString("0.00", CultureInfo.InvariantCulture);
                error[f] = SPLICE_ERRORS[(n + f) % SPLICE_ERRORS.Length];
            }
            return Text(request + "|DATE=" + new DateTime(2024, 1, 1).AddDays(n).ToString("yyyyMMdd")
                + "|LOSS=" + string.Join(",", loss) + "|ERROR=" + string.Join(",", error));
        }
    }
}
