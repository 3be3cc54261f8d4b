/*
 * Checks the static helpers in Utils and the error log, outside any TestLeague; where a helper
 * needs a path or team list, the case sets Globals directly. The cases cover clock text
 * conversion, player display strings, the controllers file, path and folder listing, the logos and
 * headshots combos, empty column values, team lookups in Globals.Teams, toggle buttons, and
 * appending to the error log in the system data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class UtilsTests
    {
        [Theory]
        [InlineData("12:30", "7:30")]
        [InlineData("20:00", "0:00")]
        [InlineData("90", "18:30")]
        [InlineData("21:10", "0:50")]
        [InlineData("junk", "20:00")]
        public void CountUpClock(string strCountDown, string strCountUp)
        {
            // Count-up time is 20:00 minus the countdown: 12:30 gives 7:30, a bare 90 is read as
            // seconds so 20:00 - 1:30 = 18:30, and unreadable text gives 20:00.
            Assert.Equal(strCountUp, Utils.GetCountUpClockTime(strCountDown));
        }

        [Fact]
        public void PlayerCombinedInfo_MadeAndParsed()
        {
            string strInfo = Utils.MakePlayerCombinedInfo("Smith", "9", "");
            // An empty position still leaves brackets around a space, giving number, bracketed
            // position, dash and name.
            Assert.Equal("9 ( ) - Smith", strInfo);

            string strName = "x", strNum = "x", strPos = "x";
            // The hyphen inside the name is kept in the name.
            Utils.GetPlayerInfoFromCombinedInfo("17 (C) - Jean-Luc Roy", ref strName, ref strNum, ref strPos);
            Assert.Equal(new[] { "Jean-Luc Roy", "17", "C" }, new[] { strName, strNum, strPos });

            // Text with no number or position is trimmed to the name, and the number and position
            // become empty instead of keeping their earlier values.
            Utils.GetPlayerInfoFromCombinedInfo(" Roy ", ref strName, ref strNum, ref strPos);
            Assert.Equal(new[] { "Roy", "", "" }, new[] { strName, strNum, strPos });
            Assert.Equal("Smith", Utils.GetPlayerNameFromCombinedInfo(strInfo));
        }

        [Fact]
        public void Controllers_SavedAndReadBack()
        {
            string strFile = Path.GetTempFileName();
            List<ControllerInfo> lstControllers = new List<ControllerInfo>();
            lstControllers.Add(new ControllerInfo("Toronto Maple Leafs", "Daktronics"));
            lstControllers.Add(new ControllerInfo("Ottawa Senators", "OES2"));
            Utils.SaveControllers(strFile, lstControllers);
            // A line without the ';' separator is appended to check that reading skips it.
            File.AppendAllText(strFile, "no separator\n");

            // The list starts with an entry not in the file; after reading, only the two saved
            // entries remain.
            List<ControllerInfo> lstRead = new List<ControllerInfo> { new ControllerInfo("old", "OES") };
            Utils.ReadControllers(strFile, lstRead);

            Assert.Equal(2, lstRead.Count);
            Assert.Equal("OES2", Utils.GetTeamController("Ottawa Senators", lstRead));
            // A team with no entry gives an empty string.
            Assert.Equal(String.Empty, Utils.GetTeamController("old", lstRead));

            File.Delete(strFile);
            // With the file gone, the list is emptied instead of being left as it was.
            Utils.ReadControllers(strFile, lstRead);
            Assert.Empty(lstRead);
        }

        [Theory]
        [InlineData(@"C:\Logos\team.png", "team.png")]
        [InlineData(@"C:\logos/b.png", "b.png")]
        [InlineData("team.png", "team.png")]
        public void BaseFile(string strPath, string strFile)
        {
            Assert.Equal(strFile, Utils.GetBaseFile(strPath));
        }

        [Fact]
        public void FileListAndLogosCombo()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            // GetFileList gives null both for a missing folder and for an empty one.
            Assert.Null(Utils.GetFileList(strFolder));
            Directory.CreateDirectory(strFolder);
            Assert.Null(Utils.GetFileList(strFolder));
            File.WriteAllText(strFolder + "a.png", "");
            File.WriteAllText(strFolder + "b.png", "");

            string[] astrFiles = Utils.GetFileList(strFolder);
            Array.Sort(astrFiles);
            Assert.Equal(new[] { "a.png", "b.png" }, astrFiles);

            Globals.LogosPath = strFolder;
            ComboBox cbo = new ComboBox();
            Utils.FillLeagueLogosCombo(cbo, "b.png");
            // Two files give three items, so the combo holds one item besides the files.
            Assert.Equal(3, cbo.Items.Count);
            Assert.Equal("b.png", cbo.Text);
            Utils.FillLeagueLogosCombo(cbo, "gone.png");
            // A file not in the folder leaves the first item selected.
            Assert.Equal(0, cbo.SelectedIndex);

            // A team's headshot folder is made when missing.
            Globals.HeadshotsPath = strFolder;
            Utils.FillLeagueHeadshotsCombo(cbo, "", "Team");
            Assert.True(Directory.Exists(strFolder + "Team"));
            Directory.Delete(strFolder, true);
        }

        [Fact]
        public void DataColumnEmptyValues()
        {
            // Value types give their zero value, strings give an empty string, and DateTime gives
            // null.
            Assert.Equal(new object[] { 0, 0.0f, 0.0, "", false, null },
                Array.ConvertAll(new[] { typeof(int), typeof(float), typeof(double), typeof(string), typeof(bool), typeof(DateTime) },
                    t => Utils.GetDataColumnEmptyValue(t)));
        }

        [Fact]
        public void Teams_LookedUpByNameAndCode()
        {
            // Globals.Teams is static, so it is cleared before and after to leave no team for
            // other cases.
            Globals.Teams.Clear();
            Globals.Teams.Add(new TeamInfo("Toronto Maple Leafs", "TOR", "Leafs", "Toronto", "OES"));

            Assert.Equal("TOR", Utils.GetShortTeamName("Toronto Maple Leafs"));
            Assert.Equal("Toronto Maple Leafs", Utils.GetTeamFullNameFromCode("TOR"));
            Assert.Equal("Toronto", Utils.GetTeamDataFor("Toronto Maple Leafs").city);
            Assert.Null(Utils.GetTeamDataFor("Nobody"));
            Assert.Equal(String.Empty, Utils.GetShortTeamName("Nobody"));
            // Leafs is the TeamInfo's name field; " Jets" matches no team and comes back
            // unchanged, leading space included.
            Assert.Equal(new[] { "Leafs", " Jets" }, new[] { Utils.GetTeamBaseName("Toronto Maple Leafs"), Utils.GetTeamBaseName(" Jets") });
            Globals.Teams.Clear();
        }

        [Fact]
        public void ButtonState_NamesTheNextAction()
        {
            Button btn = new Button();
            btn.Text = "Clock On (F5)";
            // Turning the state on swaps On for Off in the text and colours the button light
            // coral.
            Utils.SetButtonState(btn, true);
            Assert.Equal("Clock Off (F5)", btn.Text);
            Assert.Equal(System.Drawing.Color.LightCoral, btn.BackColor);

            Utils.SetButtonAvailable(btn, false);
            // While the button is disabled, setting the state off leaves the text as it was.
            Utils.SetButtonState(btn, false);
            Assert.Equal("Clock Off (F5)", btn.Text);
            Assert.False(btn.Enabled);
        }

        [Fact]
        public void ErrorLog_AppendsToTheLogFile()
        {
            string strMsg = "test " + Guid.NewGuid().ToString("N");
            ErrorLog.Log(ErrorLogType.Warning, strMsg);
            // The one-argument overload logs as Error.
            ErrorLog.Log(strMsg);

            // Lines from earlier runs stay in the same log, so the message carries a fresh id to
            // find these ones.
            string strLog = File.ReadAllText(Utils.SystemDataFolder() + "ErrorLog.txt");
            Assert.Contains("Warning: " + strMsg, strLog);
            Assert.Contains("Error: " + strMsg, strLog);
        }
    }
}
