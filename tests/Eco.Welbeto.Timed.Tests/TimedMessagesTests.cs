/*
 * Drives the module through its public statics and checks what reaches players, the log and the
 * disk. Each test points the director at a fresh temporary config path, writes JSON there and
 * loads it, then calls Tick or a command; Run captures the console, where chat lines land, Saved
 * rereads the file, and some tests read the log's last line. Ticks take an explicit time, so due
 * and not-due cases need no waiting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Eco.Gameplay.Players;
using Eco.Welbeto.Helpers;
using Xunit;

namespace Eco.Welbeto.Timed.Tests
{
    // One class, so that the tests, which share the director's config and the console, run one at a time.
    public class TimedMessagesTests
    {
        private readonly User admin = new User("Admin");

        public TimedMessagesTests()
        {
            // xUnit builds a new instance per test, so each test gets its own file name, and no
            // file exists there until Load writes one.
            TimedMessagesDirector.ConfigPath = Path.Combine(Path.GetTempPath(), $"timed-{Guid.NewGuid()}.json");
        }

        private static void Load(string json)
        {
            File.WriteAllText(TimedMessagesDirector.ConfigPath, json);
            TimedMessagesDirector.Load();
        }

        private static string Run(Action action)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, so a failing
            // action cannot leave later output captured.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }

        private static Config Saved()
        {
            // Reads the file, not the in-memory Config, so assertions see what was actually saved.
            return Config.Load(TimedMessagesDirector.ConfigPath);
        }

        [Fact]
        public void LoadRenamesDuplicateTitlesAcrossBothLists()
        {
            // Three "News" titles across both lists: the timer one, coming first, keeps its title,
            // and the two scheduled ones become "News 2" and "News 3".
            var output = Run(() => Load("""{"TimerMessages":[{"Title":"News"}],"ScheduledMessages":[{"Title":"News"},{"Title":"News"}]}"""));

            Assert.Equal("News", TimedMessagesDirector.Config.TimerMessages[0].Title);
            Assert.Equal(new[] { "News 2", "News 3" }, TimedMessagesDirector.Config.ScheduledMessages.Select(m => m.Title));
            Assert.Contains("Renaming to 'News 2'", output);
        }

        [Fact]
        public void ConfigMissingOrBrokenLoadsAsNull()
        {
            // Nothing has been written to this test's path yet, so the read fails with an
            // IOException and yields null.
            Assert.Null(Saved());

            File.WriteAllText(TimedMessagesDirector.ConfigPath, "{broken");
            Assert.Null(Saved());
        }

        [Fact]
        public void TickAnnouncesEnabledTimerMessagesWhenTheirCountdownEnds()
        {
            Load("""
                {"ReportInConsole":true,"ReportInLog":true,"TimerMessages":[
                {"Title":"News","Message":"Hello all","Timer":1},
                {"Title":"Quiet","Message":"Hush","Enabled":false,"Timer":1}]}
                """);
            // Load started the 1-minute countdown, due about one minute from now; 1.5 minutes on,
            // it has passed.
            var due = DateTime.Now.AddMinutes(1.5);

            var output = Run(() => TimedMessagesDirector.Tick(due));
            // The tick at due restarted the countdown to due + 1 minute, so 50 seconds later
            // nothing is due and nothing prints.
            var again = Run(() => TimedMessagesDirector.Tick(due.AddSeconds(50)));

            Assert.Contains("[chat to all] Hello all", output);
            Assert.Contains("Timer message: News has been announced. Next announcement in", output);
            Assert.Contains("Timer message: News has been announced", File.ReadLines(Log.LogPath).Last());
            Assert.DoesNotContain("Hush", output);
            Assert.Equal(string.Empty, again);
        }

        [Fact]
        public void TickAnnouncesScheduledMessageOnceInItsMinuteAndReportsByFlags()
        {
            Load("""
                {"ReportInConsole":false,"ReportInLog":false,"ScheduledMessages":[
                {"Title":"Noon","Message":"Lunch","Hour":12,"Minute":0},
                {"Title":"Quiet","Message":"Hush","Enabled":false,"Hour":12,"Minute":0}]}
                """);
            // 12:00:01 announces and records LastAnnounced; 12:00:55 is the same minute but only
            // 54 seconds later, so it is skipped; 12:01:00 is outside minute 0.
            var noon = DateTime.Today.AddHours(12);

            var output = Run(() =>
            {
                TimedMessagesDirector.Tick(noon.AddSeconds(1));
                TimedMessagesDirector.Tick(noon.AddSeconds(55));
                TimedMessagesDirector.Tick(noon.AddMinutes(1));
            });

            Assert.Single(Regex.Matches(output, "Lunch"));
            Assert.DoesNotContain("Hush", output);
            // With both report flags false, no "has been announced" report is expected.
            Assert.DoesNotContain("has been announced", output);
        }

        [Fact]
        public void TimerAddSavesNewTitleAndRejectsTakenTitleOrWrongMinutes()
        {
            Load("""{"ScheduledMessages":[{"Title":"Rules","Hour":1}]}""");

            var output = Run(() =>
            {
                // "rules" is refused because "Rules" exists in the scheduled list, though this is
                // a timer command.
                TimedMessagesCommands.TimerAdd(admin, "rules", 5, "x");
                TimedMessagesCommands.TimerAdd(admin, "Other", 0.5f, "x");
            });
            Assert.Contains("[chat to Admin] [timer-add] This message already exists.", output);
            Assert.Contains("[timer-add] Wrong timer value", output);
            Assert.Contains("Admin [timer-add] Wrong timer value", File.ReadLines(Log.LogPath).Last());
            // Neither refused call saved, so the file still holds only what Load wrote.
            Assert.Empty(Saved().TimerMessages);

            // The padded title is saved trimmed, and the text keeps its comma since it is passed
            // whole.
            TimedMessagesCommands.TimerAdd(admin, " News ", 5, "Hello, all");
            var saved = Saved().TimerMessages.Single();
            Assert.Equal(("News", 5f, "Hello, all"), (saved.Title, saved.Timer, saved.Message));
        }

        [Fact]
        public void TimerScheduleSavesNewTitleAndRejectsWrongHourMinuteOrTakenTitle()
        {
            Load("""{"TimerMessages":[{"Title":"Rules","Timer":5}]}""");

            var output = Run(() =>
            {
                // 24 and 60 are the first values past each range; the third call passes both
                // checks and fails on the title held by the timer list.
                TimedMessagesCommands.TimerSchedule(admin, "Noon", 24, 0, "x");
                TimedMessagesCommands.TimerSchedule(admin, "Noon", 12, 60, "x");
                TimedMessagesCommands.TimerSchedule(admin, "Rules", 12, 0, "x");
            });
            Assert.Contains("Wrong hour value", output);
            Assert.Contains("Wrong minutes value", output);
            Assert.Contains("This message already exists.", output);
            Assert.Empty(Saved().ScheduledMessages);

            TimedMessagesCommands.TimerSchedule(admin, "Noon", 23, 59, "Lunch");
            var saved = Saved().ScheduledMessages.Single();
            Assert.Equal(("Noon", 23, 59, "Lunch"), (saved.Title, saved.Hour, saved.Minute, saved.Message));
        }

        [Fact]
        public void TimerListShowsEnabledMessagesOrSaysWhatIsEmpty()
        {
            // "{}" leaves both lists empty, giving two empty-list lines and then the no-messages
            // line.
            Load("{}");
            var empty = Run(() => TimedMessagesCommands.TimerList(admin));

            Assert.Contains("Module Timer messages list is empty.", empty);
            Assert.Contains("Module Scheduled messages list is empty.", empty);
            Assert.Contains("There are currently no messages to show.", empty);

            // A disabled timer is left out, yet its list is not empty, so no empty-list line
            // appears.
            Load("""{"TimerMessages":[{"Title":"Quiet","Enabled":false,"Timer":5}],"ScheduledMessages":[{"Title":"Noon","Hour":12}]}""");
            var listed = Run(() => TimedMessagesCommands.TimerList(admin));

            Assert.Contains("Noon: next announcement in", listed);
            Assert.DoesNotContain("Quiet", listed);
            Assert.DoesNotContain("empty", listed);
        }

        [Fact]
        public void TimerShowFindsOneMessageByPartOfItsTitle()
        {
            Load("""
                {"TimerMessages":[{"Title":"Rules","Message":"Be kind.","Timer":5},{"Title":"Rules 2","Timer":5},
                {"Title":"Server Restart","Enabled":false,"Timer":5}],
                "ScheduledMessages":[{"Title":"Noon","Message":"Lunch","Hour":12}]}
                """);

            string Show(string title) => Run(() => TimedMessagesCommands.TimerShow(admin, title));

            Assert.Contains("Rules: Be kind. Next announcement in", Show(" rules "));
            // "Rul" is in both "Rules" and "Rules 2", so the multiple-match error is expected.
            Assert.Contains("Message: Rul returns multiple messages.", Show("Rul"));
            Assert.Contains("Could not find message.", Show("xyz"));
            Assert.Contains("Server Restart</color> is currently <color=red>disabled", Show("restart"));
            // "noo" matches nothing in the timer list, so the search moves on to the scheduled
            // list.
            Assert.Contains("Noon: Lunch Next announcement in", Show("noo"));
        }

        [Fact]
        public void TimerReloadReadsTheFileEditedByHand()
        {
            Load("{}");
            // The file changes under the loaded config, which keeps the old empty lists until
            // TimerReload rereads it.
            File.WriteAllText(TimedMessagesDirector.ConfigPath, """{"TimerMessages":[{"Title":"Edited","Timer":5}]}""");

            var output = Run(() => TimedMessagesCommands.TimerReload(admin));

            Assert.Equal("Edited", TimedMessagesDirector.Config.TimerMessages.Single().Title);
            Assert.Contains("reloaded", output);
        }
    }
}
