// Credit server stand-in: the program that runs CreditServer on the config asset's port (the real credit server is not rebuilt).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace CreditServerStandIn
{
    public static class CreditServerProgram
    {
        public const string CONFIG_ASSET = "Resources/Config/CreditHttpConfig.asset";

        /// <summary>Usage: CreditServer [--port N] [--config PATH-TO-CreditHttpConfig.asset]</summary>
        public static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            int port = 0;
            string config = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                    i++;
                else if (args[i] == "--config" && i + 1 < args.Length)
                {
                    config = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: CreditServer [--port N] [--config PATH]");
                    Environment.Exit(2);
                }
            }
            config = config ?? CreditServer.FindUp(CONFIG_ASSET);
            if (port <= 0)
            {
                port = ReadPort(config);
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("[server] no port: pass --port N, or --config PATH to " + CONFIG_ASSET);
                Environment.Exit(2);
            }

            // The achievement table sits beside the config: <root>/Resources/Table/creditAchievement.txt.
            string table = null;
            if (config != null)
            {
                string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(config))));
                string beside = Path.Combine(root, "Resources", "Table", "creditAchievement.txt");
                table = File.Exists(beside) ? beside : null;
            }
            var server = new CreditServer(table);
            server.Start(port);

            // Runs until SIGINT / SIGTERM (kill PID), then stops the listener.
            var done = new ManualResetEventSlim(false);
            Action<PosixSignalContext> onSignal = ctx =>
            {
                ctx.Cancel = true;
                done.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            {
                done.Wait();
            }
            server.Stop();
        }

        /// <summary>The port of m_BaseUrl in the asset, 0 when there is none.</summary>
        public static int ReadPort(string configPath)
        {
            if (configPath == null || !File.Exists(configPath))
                return 0;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(configPath)))
                {
                    string url = doc.RootElement.GetProperty("fields").GetProperty("m_BaseUrl").GetString();
                    return new Uri(url).Port;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] cannot read " + configPath + ": " + e.Message);
                return 0;
            }
        }
    }
}
