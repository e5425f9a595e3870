/*
 * Checks that starting the game shows the logo before the board with 1000 coins, and that a saved
 * guest is reused on restart while a fresh run registers the next id.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class StartTests
    {
        static string UserId(GameRun run)
        {
            // A failed match yields an empty group value, so a missing userId comes back as "" and
            // fails the NotEqual check below.
            return Regex.Match(run.Save("CreditLocalData"), "\"userId\"\\s*:\\s*\"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void StartShowsLogoThenBoardAndRegistersAGuestOnce()
        {
            var run = new GameRun().Play("show");
            Assert.StartsWith("[LogoPanel]", run.output.TrimStart());
            string screen = run.LastShow();
            Assert.DoesNotContain("[LogoPanel]", screen);
            Assert.Contains("[GamingPanel]", screen);
            Assert.Contains("MainPanel/TxtCoins: \"1000\"", screen);
            Assert.Contains("CreditTopEntryPanel_Blue/BtnEnter [button]", screen);

            string guest = UserId(run);
            Assert.NotEqual("", guest);

            // The second start with the same save fetches that user: no new guest is registered.
            Assert.Equal(guest, UserId(run.Play("show")));
            // A new run without that save registers another guest, whose id should be exactly one
            // higher.
            int next = int.Parse(UserId(new GameRun().Play()));
            Assert.Equal(int.Parse(guest) + 1, next);
        }
    }
}
