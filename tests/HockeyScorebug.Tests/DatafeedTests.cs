/*
 * Tests the league statistics store. A GenericDatafeed built for a league name opens that league's
 * SQLite file through the OleDb classes, or creates it from an empty database, and exposes player,
 * goalie and standings tables. The helpers write CSV lines and XML entries from the column tables,
 * so the files follow whatever names those tables hold. Tests import with UpdateDatabase or
 * UpdateDatabaseXml, or edit rows and save them with the Update methods. They then open a second
 * Datafeed to check what reached the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using HockeyScorebugClient;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class DatafeedTests
    {
        /// <summary>
        /// A feed file's header: the columns' DatafeedName values.
        /// </summary>
        static string csvHeader(DbColumnInfo[] cols)
        {
            // Columns with an empty DatafeedName have no place in the file. The same filter is
            // used in csvLine, so header and lines stay aligned.
            return String.Join(",", cols.Where(c => c.DatafeedName.Length > 0).Select(c => c.DatafeedName));
        }

        /// <summary>
        /// A feed file's line, with the values given as column name and value pairs.
        /// </summary>
        static string csvLine(DbColumnInfo[] cols, params string[] astrPairs)
        {
            // astrPairs alternates names and values, e.g. "G", "12". The name is matched against
            // DbName while the header uses DatafeedName, and a column with no pair gets an empty
            // field.
            return String.Join(",", cols.Where(c => c.DatafeedName.Length > 0).Select(c =>
            {
                int i = Array.IndexOf(astrPairs, c.DbName);
                return i >= 0 ? astrPairs[i + 1] : "";
            }));
        }

        /// <summary>
        /// An XML feed entry named after the key column's XmlTag, holding the values given as
        /// column name and value pairs.
        /// </summary>
        static XElement xmlEntry(DbColumnInfo[] cols, int nKeyCol, string strKey, params string[] astrPairs)
        {
            // XmlTag holds two names split by '/'. With "a/b" the entry is <a><b>key</b></a>: the
            // outer element is the entry and the inner one holds the key.
            string[] astrTags = cols[nKeyCol].XmlTag.Split('/');
            XElement xel = new XElement(astrTags[0], new XElement(astrTags[1], strKey));
            for (int i = 0; i < astrPairs.Length; i += 2)
            {
                // Each value becomes a child element named by its column's XmlTag. A name that
                // matches no column makes First throw.
                xel.Add(new XElement(cols.First(c => c.DbName == astrPairs[i]).XmlTag, astrPairs[i + 1]));
            }
            return xel;
        }

        static DataRow find(DataTable dt, string strKey0, string strKey1)
        {
            // Column 0 is the ID, so columns 1 and 2 are the first two listed columns, such as
            // team and name. Single fails unless exactly one row matches.
            return dt.Select().Single(r => r[1].ToString() == strKey0 && r[2].ToString() == strKey1);
        }

        [Fact]
        public void NewLeague_MadeFromTheEmptyDatabaseAndOpenedAgain()
        {
            using (TestLeague league = new TestLeague())
            {
                Datafeed df = new GenericDatafeed("AHL");

                // Each league gets its own folder holding the database file.
                Assert.True(File.Exists(league.Folder + "AHL" + Path.DirectorySeparatorChar + Globals.LeagueDbName));
                // The table columns are ID followed by the column table's DbName values, in order.
                Assert.Equal(new[] { "ID" }.Concat(Datafeed.PlayerStatsColInfo.Select(c => c.DbName)),
                    df.PlayerStats.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(Datafeed.GoalieStatsColInfo.Length + 1, df.GoalieStats.Columns.Count);
                Assert.Equal("ID", df.Standings.PrimaryKey.Single().ColumnName);
                Assert.Empty(df.Standings.Rows);

                df.Standings.Rows.Add(df.Standings.NewRow());
                string strErr = String.Empty;
                // strErr is passed by ref and holds the failure text when the save returns false.
                Assert.True(df.UpdateStandings(ref strErr), strErr);

                // A fresh Datafeed reads the saved row back from the file.
                Assert.Single(new GenericDatafeed("AHL").Standings.Rows);
            }
        }

        [Fact]
        public void UpdateDatabase_ImportsTheCsvFilesAndUpdatesTheSameRows()
        {
            using (TestLeague league = new TestLeague())
            {
                // InitLeaguePaths sets the feed file names used below.
                Globals.InitLeaguePaths();
                Globals.PlayerStatsINI = league.Folder + "player-stats.ini";
                Datafeed df = new GenericDatafeed("NHL");
                DbColumnInfo[] players = Datafeed.PlayerStatsColInfo;
                DbColumnInfo[] goalies = Datafeed.GoalieStatsColInfo;
                DbColumnInfo[] standings = Datafeed.StandingsColInfo;

                // Before any feed file exists, the import fails and shows one message box with
                // this title.
                Assert.Equal(new[] { "Datafeed UpdateDatabase" }, TestLeague.CloseMessageBoxes(() => Assert.False(df.UpdateDatabase())));

                // The quoted name is stored without its quotes, "yes" becomes true and "1.5"
                // becomes a float. The trailing empty line adds no row.
                File.WriteAllLines(Globals.PlayerStatsFN, new[] { csvHeader(players),
                    csvLine(players, "Team", "Ottawa Senators", "Name", "\"O'Neil\"", "G", "12", "Rookie", "yes", "PTG", "1.5"),
                    csvLine(players, "Team", "Ottawa Senators", "Name", "Smith", "G", "3"), "" });
                File.WriteAllLines(Globals.GoalieStatsFN, new[] { csvHeader(goalies), csvLine(goalies, "Team", "Kitchener Steamers", "Name", "Jones", "Num", "31") });
                File.WriteAllLines(Globals.StandingsFN, new[] { csvHeader(standings), csvLine(standings, "Division", "Pacific Division", "Team", "Ottawa Senators", "PTS", "65") });
                Assert.True(df.UpdateDatabase());

                DataRow drPlayer = find(df.PlayerStats, "Ottawa Senators", "O'Neil");
                Assert.Equal(new object[] { 12, true, 1.5f }, new[] { drPlayer["G"], drPlayer["Rookie"], drPlayer["PTG"] });
                Assert.Equal(31, find(df.GoalieStats, "Kitchener Steamers", "Jones")["Num"]);
                // The division "Pacific Division" is stored as "Pacific".
                Assert.Equal(65, find(df.Standings, "Pacific", "Ottawa Senators")["PTS"]);

                // The second import, through the column-name map, changes the same row.
                File.WriteAllText(Globals.PlayerStatsINI, "[Column Names]\nG=Goals\n");
                File.WriteAllLines(Globals.PlayerStatsFN, new[] { csvHeader(players).Replace(",G,", ",Goals,"),
                    csvLine(players, "Team", "Ottawa Senators", "Name", "O'Neil", "G", "13") });
                Assert.True(df.UpdateDatabase());

                Datafeed dfReopened = new GenericDatafeed("NHL");
                // There are still two rows: the import matched team and name and updated the
                // existing row instead of adding one.
                Assert.Equal(2, dfReopened.PlayerStats.Rows.Count);
                Assert.Equal(13, find(dfReopened.PlayerStats, "Ottawa Senators", "O'Neil")["G"]);
                Assert.Single(dfReopened.Standings.Rows);

                // A file without a key column is refused.
                File.WriteAllLines(Globals.PlayerStatsFN, new[] { "Team,G", "Ottawa Senators,20" });
                Assert.True(df.UpdateDatabase());
                Assert.Equal(13, find(df.PlayerStats, "Ottawa Senators", "O'Neil")["G"]);
            }
        }

        [Fact]
        public void UpdateDatabaseXml_ImportsPlayersGoaliesAndStandings()
        {
            using (TestLeague league = new TestLeague())
            {
                Globals.InitLeaguePaths();
                Datafeed df = new GenericDatafeed("NHL");
                DbColumnInfo[] players = Datafeed.PlayerStatsColInfo;
                DbColumnInfo[] standings = Datafeed.StandingsColInfo;

                // A team element, keyed by the player table's first column, holds both the player
                // and the goalie entries. This is the nesting the XML import reads.
                XElement xelTeam = xmlEntry(players, 0, "Ottawa Senators");
                // The key "Smith (total)" is stored as "Smith".
                xelTeam.Add(xmlEntry(players, 1, "Smith (total)", "G", "12", "Num", "9"));
                xelTeam.Add(xmlEntry(Datafeed.GoalieStatsColInfo, 1, "Jones", "W", "20", "SVPCT", "0.9"));
                new XDocument(new XElement("teams", xelTeam)).Save(Globals.PlayerStatsXmlFN);
                XElement xelDivision = xmlEntry(standings, 0, "Pacific Division");
                xelDivision.Add(xmlEntry(standings, 1, "Ottawa Senators", "W", "30", "PTS", "65"));
                new XDocument(new XElement("league", xelDivision)).Save(Globals.LeagueStatsXmlFN);

                Assert.True(df.UpdateDatabaseXml());

                Datafeed dfReopened = new GenericDatafeed("NHL");
                DataRow drPlayer = find(dfReopened.PlayerStats, "Ottawa Senators", "Smith");
                // A column missing from the entry, here A, is stored as 0.
                Assert.Equal(new object[] { 12, 9, 0 }, new[] { drPlayer["G"], drPlayer["Num"], drPlayer["A"] });
                DataRow drGoalie = find(dfReopened.GoalieStats, "Ottawa Senators", "Jones");
                Assert.Equal(new object[] { 20, 0.9f }, new[] { drGoalie["W"], drGoalie["SVPCT"] });
                Assert.Equal(65, find(dfReopened.Standings, "Pacific", "Ottawa Senators")["PTS"]);

                File.Delete(Globals.LeagueStatsXmlFN);
                // With the league file gone, the import fails after a single message box.
                Assert.Single(TestLeague.CloseMessageBoxes(() => Assert.False(df.UpdateDatabaseXml())));
            }
        }

        [Fact]
        public void Edits_SavedAndReadBackWithTheirFlags()
        {
            using (TestLeague league = new TestLeague())
            {
                Datafeed df = new GenericDatafeed("NHL");
                string strErr = String.Empty;
                DataRow drPlayer = df.PlayerStats.NewRow();
                drPlayer["Team"] = "Ottawa Senators";
                drPlayer["Name"] = "Smith";
                df.PlayerStats.Rows.Add(drPlayer);
                DataRow drGoalie = df.GoalieStats.NewRow();
                drGoalie["Name"] = "Jones";
                df.GoalieStats.Rows.Add(drGoalie);
                df.GoalieStats.Rows.Add(df.GoalieStats.NewRow());

                // Adding rows alone does not set the changed flag; a successful save does, as the
                // next lines show.
                Assert.False(df.PlayerStatsChanged());
                Assert.True(df.UpdatePlayerStats(ref strErr) && df.UpdateGoalieStats(ref strErr), strErr);
                Assert.True(df.PlayerStatsChanged() && df.GoalieStatsChanged());
                // Accepting resets the player flag.
                df.AcceptPlayerStatsChanges();
                Assert.False(df.PlayerStatsChanged());

                drPlayer["G"] = 7;
                // Row 1 is the blank goalie row. Deleting it and saving removes it from the file,
                // leaving only Jones.
                df.GoalieStats.Rows[1].Delete();
                Assert.True(df.UpdatePlayerStats(ref strErr) && df.UpdateGoalieStats(ref strErr), strErr);

                Datafeed dfReopened = new GenericDatafeed("NHL");
                Assert.Equal(7, dfReopened.PlayerStats.Rows[0]["G"]);
                Assert.Equal("Jones", dfReopened.GoalieStats.Rows.Cast<DataRow>().Single()["Name"]);

                // A failed save reports why, and keeps the edit pending.
                File.Delete(league.Folder + "NHL" + Path.DirectorySeparatorChar + Globals.LeagueDbName);
                drPlayer["G"] = 8;
                Assert.False(df.UpdatePlayerStats(ref strErr));
                Assert.NotEqual(String.Empty, strErr);
                // The failed save leaves the row's change pending, so GetChanges still returns it.
                Assert.NotNull(df.PlayerStats.GetChanges());
            }
        }

        [Fact]
        public void Titles_FromTheColumnOrItsName()
        {
            using (TestLeague league = new TestLeague())
            {
                Datafeed df = new GenericDatafeed("NHL");
                // A known field gives its title, e.g. Plusminus gives "+/-". An unknown field such
                // as "Unknown" comes back as given.
                Assert.Equal(new[] { "+/-", "G", "Unknown", "SV%", "Code", "Win%", "Team" }, new[] {
                    df.PlayerStatsTitleForField("Plusminus"), df.PlayerStatsTitleForField("G"), df.PlayerStatsTitleForField("Unknown"),
                    df.GoalieStatsTitleForField("SVPCT"),
                    df.StandingsTitleForField("ShortName"), df.StandingsTitleForField("PCT"), df.StandingsTitleForField("Team") });
            }
        }
    }
}
