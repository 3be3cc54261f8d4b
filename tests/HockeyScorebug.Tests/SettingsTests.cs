/*
 * Checks how the client's settings files are written and read: the machine-wide one in the system
 * data folder through Globals.ReadInitPreferences, and the per-league one in Globals.LeaguePath
 * through Globals.ReadPreferences. Each preferences case runs inside a TestLeague, so the globals
 * and the settings file name start fresh. It reads once so the current values are written out,
 * edits the file through IniFile, reads again, and checks that the globals picked up the edits.
 * The remaining cases cover IniFile's case-insensitive matching and the text conversions for
 * serial stop bits and parity.
 */
using System.IO;
using System.Linq;
using MineRia;
using SciCom;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void InitPreferences_DefaultsWrittenWhenMissingThenChangesRead()
        {
            using (TestLeague league = new TestLeague())
            {
                string strIni = Utils.SystemDataFolder() + Globals.SettingsFile;
                // The settings file name is unique to this TestLeague, so this read starts with no
                // file; the asserts below expect it to have been filled with the values in force.
                Globals.ReadInitPreferences();

                IniFile inf = new IniFile(strIni);
                Assert.Equal(Globals.Port.ToString(), inf.ReadValue("Network", "Port", ""));
                Assert.Equal("1", inf.ReadValue("AutoPilot", "StopBits", ""));
                Assert.Equal("True", inf.ReadValue("AutoPilot", "Show 10ths of a Second", ""));

                inf.WriteValue("Network", "Port", "65200");
                // The text "1.5" is what SetStopBits maps to OnePAR, as StopBits_RoundTrip checks.
                inf.WriteValue("AutoPilot", "StopBits", "1.5");
                inf.WriteValue("AutoPilot", "Parity", "Even");
                inf.WriteValue("AutoPilot", "Manual Clock", true);
                inf.WriteValue("Hockey", "League", "AHL");
                // Drops every line starting with DataBits so the second read meets a missing key;
                // the last assert expects it back as 8.
                File.WriteAllLines(strIni, File.ReadAllLines(strIni).Where(s => !s.StartsWith("DataBits")).ToArray());
                Globals.ReadInitPreferences();

                Assert.Equal(65200, Globals.Port);
                Assert.Equal("AHL", Globals.League);
                Assert.Equal(PortController.StopBitsValue.OnePAR, Globals.AutoPilotStopBits);
                Assert.Equal(PortController.ParityValue.Even, Globals.AutoPilotParity);
                Assert.True(Globals.AutoPilotManualClock);
                // A key missing from the file is added with the value in force.
                Assert.Equal("8", inf.ReadValue("AutoPilot", "DataBits", ""));
                // Globals are static and outlive this case, so the flag the file turned on is set
                // back off.
                Globals.AutoPilotManualClock = false;
            }
        }

        [Fact]
        public void Preferences_DefaultsWrittenWhenMissingThenChangesRead()
        {
            using (TestLeague league = new TestLeague())
            {
                // ReadPreferences works in Globals.LeaguePath, which TestLeague points at but does
                // not create.
                Directory.CreateDirectory(Globals.LeaguePath);
                Globals.ReadPreferences();
                string strIni = Globals.LeaguePath + Globals.SettingsFile;
                Assert.True(File.Exists(strIni));

                IniFile inf = new IniFile(strIni);
                inf.WriteValue("Hockey", "Home Team", "Ottawa Senators");
                inf.WriteValue("Clock", "CountUp", true);
                inf.WriteValue("Datafeed", "Standings", "/feeds/standings.csv");
                // The second read picks up all three edits; CountUp is expected to set both
                // ClockCountUp and ClockCountUpWanted.
                Globals.ReadPreferences();

                Assert.Equal("Ottawa Senators", Globals.HTeam);
                Assert.True(Globals.ClockCountUp);
                Assert.True(Globals.ClockCountUpWanted);
                Assert.Equal("/feeds/standings.csv", Globals.StandingsFN);
                // A key that was never written stays absent, so passing null as the default gives
                // null back.
                Assert.Null(inf.ReadValue("Datafeed", "Player Stats", null));
            }
        }

        [Fact]
        public void IniFile_SectionsAndKeysMatchWhateverTheirCase()
        {
            string strIni = Path.GetTempFileName();
            // Section and key case differ from the lookups below, and one line has spaces around
            // the '='.
            File.WriteAllText(strIni, "[Column Names]\nName = Player\n\n[Other]\nName=Else\n");
            IniFile inf = new IniFile(strIni);

            Assert.Equal("Player", inf.ReadValue("column names", "NAME", ""));
            // GP is a new key: the expected text shows it added at the end of its section, before
            // the blank line.
            inf.WriteValue("Column Names", "GP", "Games");
            inf.WriteValue("other", "name", "Changed");

            // An existing key's line is rewritten with the key spelled as passed and no spaces;
            // carriage returns are stripped so the comparison holds whatever line ending is
            // written.
            Assert.Equal("[Column Names]\nName = Player\nGP=Games\n\n[Other]\nname=Changed\n", File.ReadAllText(strIni).Replace("\r", ""));
            // Count is missing from [Other], so the default 7 comes back.
            Assert.Equal(7, inf.ReadValueSaveIfMissing("Other", "Count", 7));
            // A second IniFile on the same path reads GP, so the write reached the file itself.
            Assert.Equal("Games", new IniFile(strIni).ReadValue("Column Names", "GP", ""));
            File.Delete(strIni);
        }

        [Theory]
        [InlineData("1.5", PortController.StopBitsValue.OnePAR)]
        [InlineData("2", PortController.StopBitsValue.Two)]
        public void StopBits_RoundTrip(string strText, PortController.StopBitsValue eValue)
        {
            // The text and the enum value convert in both directions.
            Assert.Equal(eValue, Globals.SetStopBits(strText));
            Assert.Equal(strText, Globals.GetStopBits(eValue));
        }

        [Fact]
        public void Parity_RoundTripAndUnknownTextIsNone()
        {
            foreach (PortController.ParityValue eParity in System.Enum.GetValues(typeof(PortController.ParityValue)))
            {
                // Each parity value's text converts back to that same value.
                Assert.Equal(eParity, Globals.SetParity(Globals.GetParity(eParity)));
            }
            // Lower-case "odd" is not matched and falls back to None; stop-bits text "3" likewise
            // falls back to One.
            Assert.Equal(PortController.ParityValue.None, Globals.SetParity("odd"));
            Assert.Equal(PortController.StopBitsValue.One, Globals.SetStopBits("3"));
        }
    }
}
