// Stands in for: the maker's update server. Serves over HTTP on 127.0.0.1 (port: environment
// variable FSM_UPDATE_PORT, default 50080):
//   .../UpdateInformation.xml     the update information (namespace "elnozo"), one <Update> per
//                                 firmware model (Splicer70S, Splicer70R, Splicer70S+, Splicer70R+)
//   <directory><file-name>        the firmware package it names (FirmwarePackage.cs)
//   with --pc VERSION also an <Update model="DataConnection"> for the PC software (its package is
//   AutoUpdate.exe's business, not served here)
// Any query string (the program adds one against caches) is ignored. The program finds it through
// IniFile.SelnodorServerName = http://127.0.0.1:<port>.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public class Server
    {
        public const string PORT_VARIABLE = "FSM_UPDATE_PORT";
        public const string DIRECTORY = "/dev/splicers/70Series/Update/Firmware/";
        static readonly string[] MODELS = { "70S", "70R", "70S+", "70R+" };

        public string FirmwareVersion = "01.31";
        public string GuideVersion = "";
        public string BleVersion = "";
        public string PcVersion = "";
        public bool IsAsic = true;
        public int Boards = FirmwarePackage.BOTH_BOARDS;

        HttpListener listener_;

        string FileName(string model)
        {
            return "FSM" + model.Replace("+", "plus") + "_" + FirmwareVersion.Replace(".", "") + ".fju";
        }

        public void Start(int port)
        {
            listener_ = new HttpListener();
            listener_.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener_.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener_.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener_.GetContext(); } catch { return; }
                string path = context.Request.Url.AbsolutePath;
                byte[] body = null;
                if (path.EndsWith("/UpdateInformation.xml")) body = Encoding.UTF8.GetBytes(Information());
                foreach (string model in MODELS)
                {
                    if (path == DIRECTORY + FileName(model)) body = Package(model);
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        byte[] Package(string model)
        {
            return FirmwarePackage.Make(model, FirmwareVersion, IsAsic, GuideVersion, BleVersion, Boards);
        }

        string Information()
        {
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<UpdateInformation xmlns=\"elnozo\">\n");
            foreach (string model in MODELS)
            {
                xml.AppendFormat("  <Update model=\"Splicer{0}\" date=\"{1:yyyy/MM/dd}\">\n", model, DateTime.Today);
                xml.AppendFormat("    <version>{0}</version>\n", FirmwareVersion);
                xml.AppendFormat("    <file-size>{0} KB</file-size>\n", (Package(model).Length + 1023) / 1024);
                xml.AppendFormat("    <directory>{0}</directory>\n", DIRECTORY);
                xml.AppendFormat("    <file-name>{0}</file-name>\n", FileName(model));
                xml.AppendFormat("    <versionGuide>{0}</versionGuide>\n    <versionBLE>{1}</versionBLE>\n", GuideVersion, BleVersion);
                xml.Append("  </Update>\n");
            }
            if (PcVersion != "")
            {
                xml.AppendFormat("  <Update model=\"DataConnection\" date=\"{0:yyyy/MM/dd}\">\n    <version>{1}</version>\n", DateTime.Today, PcVersion);
                xml.AppendFormat("    <directory>/dev/splicers/common/DataConnection/</directory>\n    <file-name>DataConnection_{0}.selnodor</file-name>\n  </Update>\n", PcVersion);
            }
            return xml.Append("</UpdateInformation>\n").ToString();
        }

        // mono UpdateServer.exe [--firmware 01.31] [--guide 1.10] [--ble 2.02] [--fpga] [--pc 1.0.0.1]
        static void Main(string[] args)
        {
            Server server = new Server();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--firmware") server.FirmwareVersion = args[++i];
                else if (args[i] == "--guide") server.GuideVersion = args[++i];
                else if (args[i] == "--ble") server.BleVersion = args[++i];
                else if (args[i] == "--fpga") server.IsAsic = false;
                else if (args[i] == "--pc") server.PcVersion = args[++i];
            }
            string port = Environment.GetEnvironmentVariable(PORT_VARIABLE) ?? "50080";
            server.Start(int.Parse(port));
            Console.WriteLine("Update server on http://127.0.0.1:" + port + "  firmware " + server.FirmwareVersion
                              + (server.GuideVersion != "" ? "  guide " + server.GuideVersion : "")
                              + (server.BleVersion != "" ? "  BLE " + server.BleVersion : "") + "  (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
