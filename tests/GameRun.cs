using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ixberex;
using UnityEngine;
using CreditServerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The credit server stand-in, on the port that the config asset names.</summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly CreditServer m_Server = new CreditServer();

        public ServerFixture()
        {
            m_Server.Start(new Uri(Ixberex.CreditHttpConfig.baseUrl).Port);
        }

        public void Dispose()
        {
            m_Server.Stop();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>Runs the console player as README's start does, on a save folder of its own.</summary>
    public class GameRun
    {
        public readonly string dir = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N"));
        public string output = "";
        public string log = "";

        public GameRun Play(params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["GAME_DATA_DIR"] = dir;
            using (Process p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                p.StandardInput.Close();
                output = p.StandardOutput.ReadToEnd();
                log = err.Result;
                Assert.True(p.WaitForExit(60000), "player did not end");
            }
            Assert.DoesNotContain("[Exception]", log);
            return this;
        }

        public string Save(string name)
        {
            return File.ReadAllText(Path.Combine(dir, name + ".json"));
        }

        /// <summary>An open panel of the game running in this process, by its name as `show` prints it.</summary>
        public static GameObject OpenPanel(string name)
        {
            return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<AbstractPanel>())
                .Select(p => p.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>The output of the last `show`.</summary>
        public string LastShow()
        {
            return output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
        }
    }
}
