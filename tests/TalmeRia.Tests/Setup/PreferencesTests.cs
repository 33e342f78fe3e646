/*
 * Opens the Preferences form on a new STA thread through Ui.Sta, sets its private controls by
 * field name and presses its buttons. It then checks what a second form shows once the settings
 * are reloaded. Each test first builds a ProgramEnvironment with no server, and the page tests
 * also build a JobControl, only for what their constructors set up. Two tests work on settings.xml
 * directly: one writes a cut-off file and checks the defaults, the other saves times under one
 * culture and reads them under another. JobControl.State and the thread culture are shared, so the
 * tests that change them restore them in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalmeRia.Core;
using TalmeRia.Gui;
using TalmeRia.Logs;
using TalmeRia.Settings;
using Xunit;

namespace TalmeRia.Tests.Setup
{
    /// <summary>
    /// The Preferences page as the tray menu opens it: its buttons save settings.xml, a restart shows the values
    /// again; its links; and how settings.xml is read.
    /// </summary>
    public class PreferencesTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OkSavesThePageAndARestartShowsItAgainButCancelDoesNot(bool every)
        {
            // Neither object is kept: only what the constructors set up is used, with null where
            // the server tests pass their fixture.
            new ProgramEnvironment(null);
            new JobControl(null);
            // Today plus 21.5 hours is 21:30 and plus 6.25 hours is 06:15; only TimeOfDay is
            // compared on the second page.
            DateTime start = DateTime.Today.AddHours(21.5), stop = DateTime.Today.AddHours(6.25);
            Ui.Sta(() =>
            {
                Preferences page = new Preferences();
                page.Show();
                // Each case fills one of the two schedule modes: every 40 hours, or daily on
                // Monday and Friday.
                if (every)
                {
                    Ui.Field<RadioButton>(page, "optEvery").Checked = true;
                    Ui.Field<ComboBox>(page, "frequency").Text = "Hours";
                    Ui.Field<NumericUpDown>(page, "frequencyCount").Value = 40;
                }
                else
                {
                    Ui.Field<RadioButton>(page, "optDaily").Checked = true;
                    Ui.Field<CheckBox>(page, "chkMonday").Checked = true;
                    Ui.Field<CheckBox>(page, "chkFriday").Checked = true;
                }
                Ui.Field<DateTimePicker>(page, "synchTime").Value = start;
                Ui.Field<DateTimePicker>(page, "stopTime").Value = stop;
                Ui.Field<ComboBox>(page, "pruneLogsFrequency").Text = "Weeks";
                Ui.Field<NumericUpDown>(page, "pruneLogsFrequencyCount").Value = 3;
                Ui.Field<CheckBox>(page, "verboseLog").Checked = true;
                Ui.Field<CheckBox>(page, "multiSync").Checked = true;
                Ui.Field<CheckBox>(page, "interactiveEnabled").Checked = false;
                Ui.Field<CheckBox>(page, "progressWindow").Checked = true;
                // The page is disposed right after button1 saves, so the second page can only show
                // what reached settings.xml.
                Ui.Field<Button>(page, "button1").PerformClick();
                page.Dispose();
            });

            // Rereading settings.xml and building a new JobControl fills the second page from what
            // was saved, as a restart of the program would.
            ProgramEnvironment.ReloadSettings();
            // The static logger flag is reset before the second page, so the verboseLog box
            // checked below does not rest on what the first page left in it.
            Logger.Verbose = false;
            new JobControl(null);
            Ui.Sta(() =>
            {
                Preferences page = new Preferences();
                page.Show();
                // There are two passes. The first checks the saved values, edits three of them and
                // presses Cancel. The second checks the saved values again on the same page shown
                // anew, then repeats the edits and Cancel before the page is disposed.
                for (int shown = 0; shown < 2; shown++)
                {
                    Assert.Equal(every, Ui.Field<RadioButton>(page, "optEvery").Checked);
                    if (every)
                        Assert.Equal(new object[] { "Hours", 40m }, new object[] { Ui.Field<ComboBox>(page, "frequency").Text, Ui.Field<NumericUpDown>(page, "frequencyCount").Value });
                    else
                        Assert.Equal(new[] { true, false, false, false, true, false, false }, new[] { "chkMonday", "chkTuesday", "chkWendsday", "chkThursday", "chkFriday", "chkSaturday", "chkSunday" }.Select(c => Ui.Field<CheckBox>(page, c).Checked));
                    Assert.Equal(start.TimeOfDay, Ui.Field<DateTimePicker>(page, "synchTime").Value.TimeOfDay);
                    Assert.Equal(stop.TimeOfDay, Ui.Field<DateTimePicker>(page, "stopTime").Value.TimeOfDay);
                    // NumericUpDown.Value is a decimal, so the expected counts are 40m and 3m; a
                    // plain int would not equal the boxed decimal.
                    Assert.Equal(new object[] { "Weeks", 3m }, new object[] { Ui.Field<ComboBox>(page, "pruneLogsFrequency").Text, Ui.Field<NumericUpDown>(page, "pruneLogsFrequencyCount").Value });
                    // canAuto is never set on the first page, so its expected true, on both
                    // passes, comes from what the page loads.
                    Assert.Equal(new[] { true, true, true, false, true }, new[] { "verboseLog", "canAuto", "multiSync", "interactiveEnabled", "progressWindow" }.Select(c => Ui.Field<CheckBox>(page, c).Checked));

                    // Edits left with Cancel are gone when the page is shown again.
                    Ui.Field<CheckBox>(page, "canAuto").Checked = false;
                    Ui.Field<CheckBox>(page, "verboseLog").Checked = false;
                    Ui.Field<DateTimePicker>(page, "synchTime").Value = start.AddHours(-2);
                    // Pressing button2 drops the three edits above; Show brings the same form back
                    // for the second pass.
                    Ui.Field<Button>(page, "button2").PerformClick();
                    page.Show();
                }
                page.Dispose();
            });
        }

        [Fact]
        public void IntegratedBooksAndUpdateNowAreEnabledOnlyWhileNoSyncRuns()
        {
            new ProgramEnvironment(null);
            new JobControl(null);
            Ui.Sta(() =>
            {
                Preferences page = new Preferences();
                page.Show();
                try
                {
                    foreach (SynchState state in new[] { SynchState.Synching, SynchState.Dead })
                    {
                        // Synching must disable both buttons and Dead enable them; the page is
                        // refreshed after each change of the static state before both Enabled
                        // flags are read.
                        JobControl.State = state;
                        page.Refresh();
                        Assert.Equal(new[] { state == SynchState.Dead, state == SynchState.Dead }, new[] { Ui.Field<Button>(page, "integrateBooksButton").Enabled, Ui.Field<Button>(page, "btnUpdateNow").Enabled });
                    }
                }
                finally
                {
                    // JobControl.State is static, so it is set back to Dead whatever the
                    // assertions did, for the tests that follow.
                    JobControl.State = SynchState.Dead;
                    page.Dispose();
                }
            });
        }

        [Fact]
        public void LogsLinkFailsQuietlyWithoutAFileManagerAndDiagnosticsShowsTheFigures()
        {
            new ProgramEnvironment(null);
            new JobControl(null);
            Ui.Sta(() =>
            {
                Preferences page = new Preferences();
                page.Show();
                // Handle calls both link handlers with null sender and args; the logs link passes
                // by raising nothing.
                Ui.Handle(page, "viewLogs_LinkClicked");
                Ui.Handle(page, "lblDiagnostics_LinkClicked");
                // Single also checks that the diagnostics link opened exactly one Browser form.
                Browser browser = Application.OpenForms.OfType<Browser>().Single();
                // The figures must be text lines in the Browser's first control, not HTML line
                // breaks.
                Assert.Contains(Environment.NewLine + "Paged Memory: ", browser.Controls[0].Text);
                Assert.DoesNotContain("<br", browser.Controls[0].Text);
                browser.Dispose();
                page.Dispose();
            });
        }

        [Fact]
        public void CorruptSettingsFileIsSetAsideAndDefaultsAreUsed()
        {
            new ProgramEnvironment(null);
            // The Companies and Company elements are left unclosed, so the XML cannot be parsed.
            File.WriteAllText("settings.xml", "<?xml version=\"1.0\"?><Settings><Companies><Company>");

            // Reading Settings parses the cut-off file; after Save, settings.xml.bad must exist
            // and the defaults must be in use: Days, a count of 7, schedule hour 19 and no
            // companies.
            UserSettings settings = UserSettings.Settings;
            settings.Save();

            Assert.True(File.Exists("settings.xml.bad"));
            Assert.Equal(new object[] { "Days", 7, 19, 0 }, new object[] { settings.Schedule.Frequency, settings.Schedule.FrequencyCount, settings.Schedule.Time.Hour, settings.Companies.Count });
        }

        [Fact]
        public void DatesAndTimesSavedUnderOneCultureReadTheSameUnderAnother()
        {
            ProgramEnvironment env = new ProgramEnvironment(null);
            // The thread culture is kept so that finally can restore it.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            DateTime synched = new DateTime(2026, 3, 4, 19, 5, 6);
            try
            {
                // Saved with German dates and times; the user then switches to US ones.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Integrate returns the company settings whose LastSynch is set; the value carries
                // seconds, so the round trip must keep the full time.
                env.Integrate().LastSynch = synched;
                UserSettings.Settings.LastScheduledSync = synched;
                UserSettings.Settings.Save();
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // Reloading under en-US, where day and month come in the other order, reads what
                // was written under de-DE.
                ProgramEnvironment.ReloadSettings();

                UserSettings settings = UserSettings.Settings;
                // The schedule and stop hours, 19 and 7, show that the time-of-day values also
                // read back unchanged under the new culture.
                Assert.Equal(new object[] { synched, synched, 19, 7 }, new object[] { settings.LastScheduledSync, settings.GetCompanySettingsForFile(env.CompanyFile).LastSynch, settings.Schedule.Time.Hour, settings.StopTime.Time.Hour });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
