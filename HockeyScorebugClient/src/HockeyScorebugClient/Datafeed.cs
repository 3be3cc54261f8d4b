/*
 * Keeps a league's player, goalie and standings tables in a database file in step with stats
 * feeds, read either as comma-separated text or as XML. Initialize fills three static column
 * arrays whose entries supply each column's database name, type and size plus the names used to
 * find it in a feed; the constructor builds one OleDb adapter per table from them, makes sure the
 * league's database file exists and fills three DataTables. UpdateDatabase and UpdateDatabaseXml
 * parse the feed files, match each record to a row by the first two column entries, create or
 * overwrite that row and write pending changes back through the adapter. UpdatePlayerStats and its
 * siblings write edits made through the public tables and raise flags that callers read and clear.
 * Initialize must run before any instance is built, because the constructor reads the static
 * arrays.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.IO;
using MineRia;
using System.Xml;
using System.Xml.Linq;

namespace HockeyScorebugClient
{
    /// <summary>
    /// Each instance serves one league; the column arrays are static and shared, while the
    /// connection, adapters, tables and change flags belong to the instance.
    /// </summary>
    public class Datafeed : IDatafeed
    {
        /// <summary>
        /// Column descriptions for the three tables, null until Initialize runs. Array order sets
        /// the column order in every generated SQL statement and parameter list, and entries 0 and
        /// 1 of each array are the two key columns that identify a row when feed data is merged.
        /// The loaders also write each entry's DatafeedIndex, so these shared arrays carry state
        /// from one feed load to the next.
        /// </summary>
        public static DbColumnInfo[] StandingsColInfo = null;
        public static DbColumnInfo[] PlayerStatsColInfo = null;
        public static DbColumnInfo[] GoalieStatsColInfo = null;

        /// <summary>
        /// Each flag is set to true only by the matching Update...Stats method after a write
        /// without exception, and cleared only by the matching Accept...Changes method; loading a
        /// feed file leaves the flags alone.
        /// </summary>
        protected bool m_bPlayerStatsChanged = false;
        protected bool m_bGoalieStatsChanged = false;
        protected bool m_bStandingsChanged = false;        

        /// <summary>
        /// One connection is shared by all twelve adapter commands. It is never opened here; Fill
        /// and Update open a closed connection themselves and close it again afterwards.
        /// </summary>
        protected OleDbConnection m_dbConn = null;
        protected string m_strLeague = String.Empty;
        /// <summary>
        /// Path of the database file the connection string points to; assigned only after the
        /// connection string has been set without error.
        /// </summary>
        protected string m_dbFile = String.Empty;
        protected OleDbDataAdapter m_adapterPlayerStats = null;
        protected DataTable m_dtPlayerStats = null;
        protected OleDbDataAdapter m_adapterGoalieStats = null;
        protected DataTable m_dtGoalieStats = null;
        protected OleDbDataAdapter m_adapterStandings = null;
        protected DataTable m_dtStandings = null;
        
        /// <summary>
        /// Builds the three column arrays. Calling it again replaces them with fresh entries, which
        /// drops the DatafeedIndex values stored by earlier header reads.
        /// </summary>
        public static void Initialize()
        {
            // The array length must equal the number of entries assigned below: one extra entry
            // throws IndexOutOfRangeException, and one too few leaves a null slot that the
            // constructor's loops dereference. Each entry receives i + 1 as its 1-based position,
            // and the first two entries are the row keys used when merging feed data.
            StandingsColInfo = new DbColumnInfo[17];
            int i = 0;
            StandingsColInfo[i] = new DbColumnInfo("Division", "Division", "", i + 1, "Division Name", OleDbType.VarChar, 255, "Division/DivisionName");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("Team", "Team", "", i + 1, "Team Name", OleDbType.VarChar, 255, "Team/TeamName");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("City", "", "", i + 1, "City", OleDbType.VarChar, 255, "");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("ShortName", "", "Code", i + 1, "Team Code", OleDbType.VarChar, 255, "");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("Conference", "", "", i + 1, "Conference", OleDbType.VarChar, 255, "");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("GP", "GP", "", i + 1, "Games Played", OleDbType.Integer, 1, "GamesPlayed");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("W", "W", "", i + 1, "Wins", OleDbType.Integer, 1, "Wins");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("L", "L", "", i + 1, "Losses", OleDbType.Integer, 1, "Losses");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("T", "", "", i + 1, "Ties", OleDbType.Integer, 1, "Ties");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("OTL", "OTL", "", i + 1, "Over time Losses", OleDbType.Integer, 1, "OvertimeLosses");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("SL", "SL", "", i + 1, "Shootout Losses", OleDbType.Integer, 1, "ShootoutLosses");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("GF", "GF", "", i + 1, "Goals For", OleDbType.Integer, 1, "GoalsFor");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("GA", "GA", "", i + 1, "Goals Against", OleDbType.Integer, 1, "GoalsAgainst");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("STK", "STK", "", i + 1, "Winning Streak", OleDbType.VarChar, 255, "");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("P10", "P10", "", i + 1, "Last 10 Games", OleDbType.VarChar, 255, "");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("PTS", "PTS", "", i + 1, "Points", OleDbType.Integer, 1, "Points");
            i++;
            StandingsColInfo[i] = new DbColumnInfo("PCT", "PCT", "Win%", i + 1, "Winning Percentage", OleDbType.Single, 1, "");

            // Same pattern for players: 30 entries, the first two being the row keys.
            PlayerStatsColInfo = new DbColumnInfo[30];
            i = 0;
            PlayerStatsColInfo[i] = new DbColumnInfo("Team", "Team", "", i + 1, "Team Name", OleDbType.VarChar, 255, "team/name");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Name", "Name", "", i + 1, "Player Name", OleDbType.VarChar, 255, "player/name");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Num", "Num", "", i + 1, "Jersey Number", OleDbType.Integer, 1, "jersey_number");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("POS", "", "", i + 1, "Position", OleDbType.VarChar, 255, "position");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("GP", "GP", "", i + 1, "Games Played", OleDbType.Integer, 1, "games_played");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("G", "G", "", i + 1, "Goals", OleDbType.Integer, 1, "goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("A", "A", "", i + 1, "Assists", OleDbType.Integer, 1, "assists");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("PTS", "PTS", "", i + 1, "Points", OleDbType.Integer, 1, "points");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Plusminus", "+/-", "+/-", i + 1, "+/- rating", OleDbType.Integer, 1, "plus_minus");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("PIM", "PIM", "", i + 1, "Penalties in minutes", OleDbType.Integer, 1, "penalty_minutes");
            i++;

            PlayerStatsColInfo[i] = new DbColumnInfo("PPG", "PPG", "", i + 1, "Power Play Goals", OleDbType.Integer, 1, "power_play_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SHG", "SHG", "", i + 1, "Short-handed Goals", OleDbType.Integer, 1, "short_handed_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("FG", "FG", "", i + 1, "First Goals", OleDbType.Integer, 1, "first_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("GWG", "GWG", "", i + 1, "Game Winning Goals", OleDbType.Integer, 1, "game_winning_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("GTG", "", "", i + 1, "Game Tieing Goals", OleDbType.Integer, 1, "game_tieing_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("IG", "IG", "", i + 1, "Insurance Goals", OleDbType.Integer, 1, "insurance_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("OT", "OT", "", i + 1, "Overtime Goals", OleDbType.Integer, 1, "overtime_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("UA", "UA", "", i + 1, "Unassisted Goals", OleDbType.Integer, 1, "unassisted_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("EN", "EN", "", i + 1, "Empty Net Goals", OleDbType.Integer, 1, "empty_net_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SOG", "SOG", "", i + 1, "Shootout Goals", OleDbType.Integer, 1, "shootout_goals");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SOA", "SOA", "", i + 1, "Shootout Attempts", OleDbType.Integer, 1, "shootout_attempts");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SOPCT", "SO%", "SO%", i + 1, "Shootout Percentage", OleDbType.Single, 1, "shootout_percentage");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("PTG", "Pt/G", "Pt/G", i + 1, "Points per Game", OleDbType.Single, 1, "points_per_game");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("PIMG", "PIM/G", "PIM/G", i + 1, "Penalties in minutes per Game", OleDbType.Single, 1, "penalty_minutes_per_game");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SHOTS", "Shots", "Shots", i + 1, "Shots", OleDbType.Integer, 1, "shots");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("SHOTPCT", "Sh%", "Shot%", i + 1, "Shooting Percentage", OleDbType.Single, 1, "shooting_percentage");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Dressed", "", "", i + 1, "Dressed", OleDbType.Boolean, 1, "");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Rookie", "Rookie", "", i + 1, "Rookie", OleDbType.Boolean, 1, "rookie");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Headshot", "", "", i + 1, "Headshot", OleDbType.VarChar, 255, "");
            i++;
            PlayerStatsColInfo[i] = new DbColumnInfo("Profile", "", "", i + 1, "Profile", OleDbType.VarChar, 255, "");


            // Same pattern for goalies: 24 entries, again keyed by the first two.
            GoalieStatsColInfo = new DbColumnInfo[24];
            i = 0;
            GoalieStatsColInfo[i] = new DbColumnInfo("Team", "Team", "", i + 1, "Team Name", OleDbType.VarChar, 255, "team/name");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("Name", "Name", "", i + 1, "Goalie Name", OleDbType.VarChar, 255, "goalie/name");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("Num", "Jersey Number", "Num", i + 1, "Jersey Number", OleDbType.Integer, 1, "jersey_number");
            i++;

            GoalieStatsColInfo[i] = new DbColumnInfo("GP", "GP", "", i + 1, "Games Played", OleDbType.Integer, 1, "games_played");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("Mins", "Mins", "", i + 1, "Minutes Played", OleDbType.Integer, 1, "minutes_played");
            i++;

            GoalieStatsColInfo[i] = new DbColumnInfo("W", "W", "", i + 1, "Wins", OleDbType.Integer, 1, "wins");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("L", "L", "", i + 1, "Losses", OleDbType.Integer, 1, "losses");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("T", "T", "", i + 1, "Ties", OleDbType.Integer, 1, "ties");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("OTL", "OTL", "", i + 1, "Overtime Losses", OleDbType.Integer, 1, "ot_losses");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SO", "SO", "", i + 1, "Shutouts", OleDbType.Integer, 1, "shutouts");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("EN", "EN", "", i + 1, "Empty Net Goals Against", OleDbType.Integer, 1, "empty_net_goals_against");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("GA", "GA", "", i + 1, "Goals Against", OleDbType.Integer, 1, "goals_against");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("GAA", "GAA", "", i + 1, "Goals Against Average", OleDbType.Single, 1, "goals_against_average");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SOW", "SOW", "", i + 1, "Shootout Wins", OleDbType.Integer, 1, "shootout_wins");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SOL", "SOL", "", i + 1, "Shootout Losses", OleDbType.Integer, 1, "shootout_losses");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SOGA", "SOGA", "", i + 1, "Shootout Goals Against", OleDbType.Integer, 1, "shootout_goals_against");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SOA", "SOA", "", i + 1, "Shootout Attempts", OleDbType.Integer, 1, "shootout_attempts");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SOPCT", "SO%", "SO%", i + 1, "Shootout Percentage", OleDbType.Single, 1, "shootout_percentage");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SA", "SA", "", i + 1, "Shots Against", OleDbType.Integer, 1, "shots");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SV", "SV", "", i + 1, "Saves", OleDbType.Integer, 1, "saves");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("SVPCT", "SV%", "SV%", i + 1, "Save Percentage", OleDbType.Single, 1, "save_percentage");
            i++;

            GoalieStatsColInfo[i] = new DbColumnInfo("Rookie", "Rookie", "", i + 1, "Rookie", OleDbType.Boolean, 1, "rookie");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("Headshot", "", "", i + 1, "Headshot", OleDbType.VarChar, 255, "");
            i++;
            GoalieStatsColInfo[i] = new DbColumnInfo("Profile", "", "", i + 1, "Profile", OleDbType.VarChar, 255, "");
        }        

        /// <summary>
        /// Builds the adapters from the static column arrays, points the connection at the league's
        /// database file, creating that file from a template copy if it is missing, and fills the
        /// three tables. Any failure is logged and ends the constructor early, so an instance can
        /// exist with empty tables and, if the file step failed, without a connection string.
        /// </summary>
        public Datafeed(string strLeague)
        {            
            m_strLeague = strLeague;
            
            // create database connection
            m_dbConn = new OleDbConnection();

            m_adapterPlayerStats = new OleDbDataAdapter();
            // AddWithKey makes Fill take key information from the database schema along with the
            // columns, so the ID column is present for the AutoIncrement step after Fill.
            m_adapterPlayerStats.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            m_dtPlayerStats = new DataTable();

            // The SELECT lists ID first and then every DbName in array order; for entries named X
            // and Y it reads "SELECT ID, X, Y FROM PlayerStats".
            m_adapterPlayerStats.SelectCommand = new OleDbCommand("SELECT " + formAdapterSelectString(PlayerStatsColInfo) + " FROM PlayerStats", m_dbConn);

            // OleDb binds parameters by position, not by name, so they must be added in the order
            // their placeholders appear: @ID first, matching the ID that formAdapterInsertString
            // puts first, then one per column in array order. Each parameter takes its value from
            // the DataRow column named in its last argument.
            string strSqlConn = "INSERT INTO PlayerStats " + formAdapterInsertString(PlayerStatsColInfo);
            m_adapterPlayerStats.InsertCommand = new OleDbCommand(strSqlConn, m_dbConn);
            m_adapterPlayerStats.InsertCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID");
            for (int i = 0; i < PlayerStatsColInfo.Length; i++)
            {
                string strField = PlayerStatsColInfo[i].DbName;
                m_adapterPlayerStats.InsertCommand.Parameters.Add("@" + strField, PlayerStatsColInfo[i].DbType, PlayerStatsColInfo[i].DbSize, strField);
            }

            // The SET list covers every column except ID, in array order, so the per-column
            // parameters come first and @oldID is added last to match the WHERE clause.
            strSqlConn = "UPDATE PlayerStats SET " + formAdapterUpdateString(PlayerStatsColInfo) + " WHERE ID=@oldID";
            m_adapterPlayerStats.UpdateCommand = new OleDbCommand(strSqlConn, m_dbConn);
            for (int i = 0; i < PlayerStatsColInfo.Length; i++)
            {
                string strField = PlayerStatsColInfo[i].DbName;
                m_adapterPlayerStats.UpdateCommand.Parameters.Add("@" + strField, PlayerStatsColInfo[i].DbType, PlayerStatsColInfo[i].DbSize, strField);
            }
            // The Original row version makes the WHERE clause match the ID the row had when it was
            // read, not an edited value.
            m_adapterPlayerStats.UpdateCommand.Parameters.Add("@oldID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;

            strSqlConn = "DELETE FROM PlayerStats WHERE ID=@ID";
            m_adapterPlayerStats.DeleteCommand = new OleDbCommand(strSqlConn, m_dbConn);
            // A deleted row only has an Original version, so the key must be read from it.
            m_adapterPlayerStats.DeleteCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;



            // The goalie and standings adapters repeat the player setup step for step against
            // their own tables and column arrays.
            m_adapterGoalieStats = new OleDbDataAdapter();
            m_adapterGoalieStats.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            m_dtGoalieStats = new DataTable();

            m_adapterGoalieStats.SelectCommand = new OleDbCommand("SELECT " + formAdapterSelectString(GoalieStatsColInfo) + " FROM GoalieStats", m_dbConn);

            strSqlConn = "INSERT INTO GoalieStats " + formAdapterInsertString(GoalieStatsColInfo);
            m_adapterGoalieStats.InsertCommand = new OleDbCommand(strSqlConn, m_dbConn);
            m_adapterGoalieStats.InsertCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID");
            for (int i = 0; i < GoalieStatsColInfo.Length; i++)
            {
                string strField = GoalieStatsColInfo[i].DbName;
                m_adapterGoalieStats.InsertCommand.Parameters.Add("@" + strField, GoalieStatsColInfo[i].DbType, GoalieStatsColInfo[i].DbSize, strField);
            }

            strSqlConn = "UPDATE GoalieStats SET " + formAdapterUpdateString(GoalieStatsColInfo) + " WHERE ID=@oldID";
            m_adapterGoalieStats.UpdateCommand = new OleDbCommand(strSqlConn, m_dbConn);
            for (int i = 0; i < GoalieStatsColInfo.Length; i++)
            {
                string strField = GoalieStatsColInfo[i].DbName;
                m_adapterGoalieStats.UpdateCommand.Parameters.Add("@" + strField, GoalieStatsColInfo[i].DbType, GoalieStatsColInfo[i].DbSize, strField);
            }
            m_adapterGoalieStats.UpdateCommand.Parameters.Add("@oldID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;

            strSqlConn = "DELETE FROM GoalieStats WHERE ID=@ID";
            m_adapterGoalieStats.DeleteCommand = new OleDbCommand(strSqlConn, m_dbConn);
            m_adapterGoalieStats.DeleteCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;



            m_adapterStandings = new OleDbDataAdapter();
            m_adapterStandings.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            m_dtStandings = new DataTable();

            m_adapterStandings.SelectCommand = new OleDbCommand("SELECT " + formAdapterSelectString(StandingsColInfo) + " FROM Standings", m_dbConn);

            strSqlConn = "INSERT INTO Standings " + formAdapterInsertString(StandingsColInfo);
            m_adapterStandings.InsertCommand = new OleDbCommand(strSqlConn, m_dbConn);
            m_adapterStandings.InsertCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID");
            for (int i = 0; i < StandingsColInfo.Length; i++)
            {
                string strField = StandingsColInfo[i].DbName;
                m_adapterStandings.InsertCommand.Parameters.Add("@" + strField, StandingsColInfo[i].DbType, StandingsColInfo[i].DbSize, strField);
            }

            strSqlConn = "UPDATE Standings SET " + formAdapterUpdateString(StandingsColInfo) + " WHERE ID=@oldID";
            m_adapterStandings.UpdateCommand = new OleDbCommand(strSqlConn, m_dbConn);
            for (int i = 0; i < StandingsColInfo.Length; i++)
            {
                string strField = StandingsColInfo[i].DbName;
                m_adapterStandings.UpdateCommand.Parameters.Add("@" + strField, StandingsColInfo[i].DbType, StandingsColInfo[i].DbSize, strField);
            }
            m_adapterStandings.UpdateCommand.Parameters.Add("@oldID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;

            strSqlConn = "DELETE FROM Standings WHERE ID=@ID";
            m_adapterStandings.DeleteCommand = new OleDbCommand(strSqlConn, m_dbConn);
            m_adapterStandings.DeleteCommand.Parameters.Add("@ID", OleDbType.Integer, 1, "ID").SourceVersion = DataRowVersion.Original;

            // The league's database lives in a folder named after the league under
            // Globals.LeaguesFolder, in the file named by Globals.LeagueDbName.
            string strLeaguePath = Globals.LeaguesFolder + m_strLeague + @"\";
            string dbFile = strLeaguePath + Globals.LeagueDbName;
            // The branch is skipped only when the computed path equals the stored m_dbFile, in
            // which case the connection string is left as it is.
            if (String.Compare(dbFile, m_dbFile) != 0)
            {                
                if (!File.Exists(dbFile))
                {
                    try
                    {
                        if (!Directory.Exists(strLeaguePath))
                        {
                            Directory.CreateDirectory(strLeaguePath);
                        }
                        // A missing database is created by copying the template named by
                        // Globals.EmptyLeagueDbName from the application's startup folder, after
                        // creating the league folder if needed.
                        File.Copy(Application.StartupPath + @"\" + Globals.EmptyLeagueDbName, dbFile);
                    }
                    catch(Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Nonfatal, "Datafeed: Failed to copy empty_League.mdb file to League.mdb for League '" + m_strLeague + "'. Reason: " + e.Message);
                        // Returning here leaves the connection string unset, m_dbFile unchanged
                        // and all three tables empty.
                        return;
                    }
                }

                string dbConn = String.Format(Globals.DbConnFmtString, dbFile);
                try
                {
                    // ConnectionString cannot be changed while the connection is open, so an open
                    // connection is closed first.
                    if (m_dbConn.State == ConnectionState.Open)
                        m_dbConn.Close();
                    m_dbConn.ConnectionString = dbConn;
                }
                catch (Exception e)
                {
                    ErrorLog.Log(ErrorLogType.Nonfatal, "Datafeed: Failed to connect to " + m_strLeague + ".mdb. Reason: " + e.Message);
                    return;
                }

                m_dbFile = dbFile;
            }

            try
            {
                // Each table is filled before its ID column is made AutoIncrement, so rows added
                // later get a generated ID that the INSERT sends as @ID. A missing ID column or a
                // missing table throws here and is logged; tables filled before the failure keep
                // their rows.
                m_adapterPlayerStats.Fill(m_dtPlayerStats);
                m_dtPlayerStats.Columns["ID"].AutoIncrement = true;

                m_adapterGoalieStats.Fill(m_dtGoalieStats);
                m_dtGoalieStats.Columns["ID"].AutoIncrement = true;

                m_adapterStandings.Fill(m_dtStandings);
                m_dtStandings.Columns["ID"].AutoIncrement = true;
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, "Datafeed: Unable to load databases from " + m_strLeague + ".mdb. Reason: " + e.Message);
                return;
            }
        }
        
        /// <summary>
        /// Checks that all three CSV feed files exist before loading any, so a missing file shows
        /// an error box and leaves the database untouched. Once the checks pass it returns true
        /// whatever the loaders report; their failures reach only the error log. Players, goalies
        /// and standings load in that order, and each load writes its own changes.
        /// </summary>
        public bool UpdateDatabase()
        {
            string playerStatsFN = Globals.PlayerStatsFN;
            if (!File.Exists(playerStatsFN))
            {
                MessageBox.Show("Unable to update Database. PlayerStats file not found - '" + playerStatsFN + "'.",
                    "Datafeed UpdateDatabase", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string goalieStatsFN = Globals.GoalieStatsFN;
            if (!File.Exists(goalieStatsFN))
            {
                MessageBox.Show("Unable to update Database. GoalieStats file not found - '" + goalieStatsFN + "'.",
                    "Datafeed UpdateDatabase", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string standingsFN = Globals.StandingsFN;
            if (!File.Exists(standingsFN))
            {
                MessageBox.Show("Unable to update Database. Standings file not found - '" + standingsFN + "'.",
                    "Datafeed UpdateDatabase", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            loadPlayerStats(playerStatsFN);
            loadGoalieStats(goalieStatsFN);
            loadStandings(standingsFN);
            return true;
        }
       
        /// <summary>
        /// XML variant: player and goalie data both come from the one player stats file, and
        /// standings from the league stats file. Goalie rows are picked out of that file by the
        /// goalie column array's XML paths.
        /// </summary>
        public bool UpdateDatabaseXml()
        {
            string playerStatsFN = Globals.PlayerStatsXmlFN;
            if (!File.Exists(playerStatsFN))
            {
                MessageBox.Show("Unable to update Database. PlayerStats file not found - '" + playerStatsFN + "'.",
                    "Datafeed UpdateDatabase", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }            
            string standingsFN = Globals.LeagueStatsXmlFN;
            if (!File.Exists(standingsFN))
            {
                MessageBox.Show("Unable to update Database. Standings file not found - '" + standingsFN + "'.",
                    "Datafeed UpdateDatabase", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            loadPlayerStatsXml(playerStatsFN);
            loadGoalieStatsXml(playerStatsFN);
            loadStandingsXml(standingsFN);
            return true;
        }

        /// <summary>
        /// Writes edits made directly on the PlayerStats table to the database. The flag is raised
        /// whenever no exception occurs, even if nothing was pending. On failure the message comes
        /// back through strErrorMsg, the flag is left as it was and the table keeps its pending
        /// changes for a later call.
        /// </summary>
        public bool UpdatePlayerStats(ref string strErrorMsg)
        {
            try
            {
                // GetChanges returns null when nothing is pending. The adapter works on this copy,
                // so AcceptChanges on the original is what marks its rows unchanged once the write
                // has gone through.
                DataTable dtChanges = m_dtPlayerStats.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    m_adapterPlayerStats.Update(dtChanges);
                    m_dtPlayerStats.AcceptChanges();
                }
                m_bPlayerStatsChanged = true;
                return true;
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
            }

            return false;
        }
        
        /// <summary>
        /// Callers poll this and then call AcceptPlayerStatsChanges, which is the only place that
        /// clears the flag.
        /// </summary>
        public bool PlayerStatsChanged()
        {
            return m_bPlayerStatsChanged;
        }
        
        public void AcceptPlayerStatsChanges()
        {
            m_bPlayerStatsChanged = false;
        }

        /// <summary>
        /// Maps a database column name to its display title by an exact, case-sensitive match on
        /// DbName. The first match decides; when nothing matches, or the matching entry's Title is
        /// empty, the column name itself is returned.
        /// </summary>
        public string PlayerStatsTitleForField(string strDbField)
        {
            for (int i = 0; i < PlayerStatsColInfo.Length; i++)
            {
                if (PlayerStatsColInfo[i].DbName == strDbField)
                {
                    if (PlayerStatsColInfo[i].Title.Length > 0)
                    {
                        return PlayerStatsColInfo[i].Title;
                    }
                    break;
                }
            }
            return strDbField;
        }


        /// <summary>
        /// Same write-and-flag sequence as UpdatePlayerStats, for the goalie table.
        /// </summary>
        public bool UpdateGoalieStats(ref string strErrorMsg)
        {
            try
            {
                DataTable dtChanges = m_dtGoalieStats.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    m_adapterGoalieStats.Update(dtChanges);
                    m_dtGoalieStats.AcceptChanges();
                }
                m_bGoalieStatsChanged = true;
                return true;
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
            }

            return false;
        }

        public bool GoalieStatsChanged()
        {
            return m_bGoalieStatsChanged;
        }

        public void AcceptGoalieStatsChanges()
        {
            m_bGoalieStatsChanged = false;
        }

        /// <summary>
        /// Goalie version of the title lookup, with the same fallback to the column name.
        /// </summary>
        public string GoalieStatsTitleForField(string strDbField)
        {
            for (int i = 0; i < GoalieStatsColInfo.Length; i++)
            {
                if (GoalieStatsColInfo[i].DbName == strDbField)
                {
                    if (GoalieStatsColInfo[i].Title.Length > 0)
                    {
                        return GoalieStatsColInfo[i].Title;
                    }
                    break;
                }
            }
            return strDbField;
        }


        /// <summary>
        /// Same write-and-flag sequence as UpdatePlayerStats, for the standings table.
        /// </summary>
        public bool UpdateStandings(ref string strErrorMsg)
        {
            try
            {
                DataTable dtChanges = m_dtStandings.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    m_adapterStandings.Update(dtChanges);
                    m_dtStandings.AcceptChanges();
                }
                m_bStandingsChanged = true;
                return true;
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
            }
            return false;
        }

        public bool StandingsChanged()
        {
            return m_bStandingsChanged;
        }

        public void AcceptStandingsChanges()
        {
            m_bStandingsChanged = false;
        }

        /// <summary>
        /// Standings version of the title lookup, with the same fallback to the column name.
        /// </summary>
        public string StandingsTitleForField(string strDbField)
        {
            for (int i = 0; i < StandingsColInfo.Length; i++)
            {
                if (StandingsColInfo[i].DbName == strDbField)
                {
                    if (StandingsColInfo[i].Title.Length > 0)
                    {
                        return StandingsColInfo[i].Title;
                    }
                    break;
                }
            }
            return strDbField;
        }

        #region PublicProperties

        public string League
        {
            get { return m_strLeague; }
        }

        /// <summary>
        /// The tables handed out are the live instances this class fills and writes. Rows edited
        /// through them reach the database when the matching Update...Stats method runs, or with
        /// the next feed load, since the loaders also write every pending change on the table.
        /// </summary>
        public DataTable PlayerStats
        {
            get { return m_dtPlayerStats; }
        }

        public DataTable GoalieStats
        {
            get { return m_dtGoalieStats; }
        }

        public DataTable Standings
        {
            get { return m_dtStandings; }
        }

        #endregion 

        /// <summary>
        /// Builds the SELECT column list with ID first; columns X and Y give "ID, X, Y". An empty
        /// array gives "ID, " with a trailing comma.
        /// </summary>
        protected string formAdapterSelectString(DbColumnInfo[] arrColInfo)
        {
            StringBuilder strResult = new StringBuilder("ID, ");
            for (int i = 0; i < arrColInfo.Length; i++)
            {
                string strCol = arrColInfo[i].DbName;
                strResult.Append(strCol);

                if (i < arrColInfo.Length - 1)
                {
                    strResult.Append(", ");
                }
            }
            
            return strResult.ToString();
        }

        protected string formAdapterInsertString(DbColumnInfo[] arrColInfo)
        {

            StringBuilder strResult1 = new StringBuilder("(ID, ");
            StringBuilder strResult2 = new StringBuilder("VALUES (@ID, ");
            for (int i = 0; i < arrColInfo.Length; i++)
            {
                string strCol = arrColInfo[i].DbName;
                strResult1.Append(strCol);
                strResult2.Append("@" + strCol);

                if (i < arrColInfo.Length - 1)
                {
                    strResult1.Append(", ");
                    strResult2.Append(", ");
                }
            }
            strResult2.Append(")");
            strResult1.Append(") " + strResult2.ToString());

            return strResult1.ToString();
        }

        protected string formAdapterUpdateString(DbColumnInfo[] arrColInfo)
        {
            StringBuilder strResult = new StringBuilder();

            for (int i = 0; i < arrColInfo.Length; i++)
            {
                string strCol = arrColInfo[i].DbName;
                strResult.Append(strCol + "=@" + strCol);

                if (i < arrColInfo.Length - 1)
                {
                    strResult.Append(", ");
                }
            }

            return strResult.ToString();
        }

        /// <summary>
        /// Converts feed text to a value of the column's type. A numeric parse that fails,
        /// including on an empty string, yields 0, and a boolean parse that fails yields false, so
        /// a blank or malformed feed field overwrites the stored value with 0 or false instead of
        /// keeping it. Any type without a case here returns null.
        /// </summary>
        protected object getDbValueFromString(string strData, OleDbType eDbType)
        {
            switch (eDbType)
            {
                case OleDbType.Integer:
                    // TryParse sets n to 0 on failure, so "12.5" and "" both give 0.
                    int n = 0; Int32.TryParse(strData, out n);
                    return n;
                case OleDbType.Boolean:
                    bool b = false;
                    // "*" is taken as true, "yes" and "no" are matched ignoring case, and anything
                    // else goes to Boolean.TryParse, which accepts "true" or "false" in any case
                    // and leaves false otherwise.
                    if (strData == "*")//dressed recently added field
                    {
                        b = true;
                    }
                    else if (String.Compare(strData, "yes", true) == 0)
                    {
                        b = true;
                    }
                    else if (String.Compare(strData, "no", true) == 0)
                    {
                        b = false;
                    }
                    else
                    {
                        Boolean.TryParse(strData, out b);
                    }
                    return b;
                case OleDbType.Single:
                    // float.TryParse follows the current culture, so the decimal separator it
                    // accepts depends on the machine's regional settings; where the comma is the
                    // separator, "0.915" fails and gives 0.
                    float f = 0; float.TryParse(strData, out f);
                    return f;
                case OleDbType.Double:
                    double d = 0; Double.TryParse(strData, out d);
                    return d;
                case OleDbType.VarChar:
                    return strData;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Case-insensitive linear search; when a header repeats a name the first occurrence wins,
        /// and -1 means not found.
        /// </summary>
        protected int findFieldIndex(string strField, string[] astrFields)
        {
            for (int i = 0; i < astrFields.Length; i++)
            {
                if (String.Compare(strField, astrFields[i], true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Trims first and then removes every double quote, so spaces inside the quotes survive:
        /// the field "Oilers " written with its quotes comes out as Oilers with its trailing space
        /// kept.
        /// </summary>
        protected string cleanFileData(string strData)
        {
            string strResult = strData.Trim();
            if (strResult.Length > 0)
            {
                strResult = strResult.Replace(@"""", "");
            }
            return strResult;
        }

        /// <summary>
        /// Reads the header row: for each column entry that has a feed name it finds that name's
        /// position among the header fields and stores it in DatafeedIndex for processStatsData. A
        /// missing key column (entry 0 or 1) is logged and aborts the load; for any other missing
        /// column the stored index is -1, so that column is skipped for every data row.
        /// </summary>
        protected virtual bool processStatsFields(string[] astrFields, DbColumnInfo[] arrColInfo, string strStatsType)
        {
            // Load DatafeedColNames.ini file to match field names
            IniFile statsINI = null;
            string strIniFile = String.Empty;
            // The array is identified by reference, so only the three static arrays select an ini
            // file; any other array is matched without renaming.
            if (arrColInfo == StandingsColInfo)
            {
                strIniFile = Globals.StandingsINI;
            }
            else if (arrColInfo == PlayerStatsColInfo)
            {
                strIniFile = Globals.PlayerStatsINI;
            }
            else if (arrColInfo == GoalieStatsColInfo)
            {
                strIniFile = Globals.GoalieStatsINI;
            }

            // With no ini file configured, or one that does not exist on disk, the feed names are
            // matched as they stand.
            if (strIniFile.Length > 0)
            {
                if (File.Exists(strIniFile))
                {
                    statsINI = new IniFile(strIniFile);
                }
            }
            
            for (int i = 0; i < arrColInfo.Length; i++)
            {
                string strFileField = arrColInfo[i].DatafeedName;
                // Entries without a feed name are not matched and keep whatever DatafeedIndex they
                // had, which processStatsData still reads.
                if (strFileField.Length < 1) continue;
                if (statsINI != null)
                {
                    // The ini's "Column Names" section can rename a feed column; the entry's feed
                    // name is the key and is also passed as the third argument.
                    strFileField = statsINI.ReadValue("Column Names", strFileField, strFileField);
                }
                
                int nDataFieldNdx = findFieldIndex(strFileField, astrFields);
                // This writes into the shared static entry, so the header must be processed before
                // any data row, and each later header read replaces these positions.
                arrColInfo[i].DatafeedIndex = nDataFieldNdx;
                if (nDataFieldNdx < 0)
                {
                    if (i < 2)
                    {
                        ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague + 
                            "Datafeed: unable to load " + strStatsType + " file. Reason: Column '" 
                            + arrColInfo[i].DatafeedName + "' is missing.");
                        return false;
                    }
                    else
                    {
                        // There is no need to break here if some of the stats fields are not found.
                        // It is possible to add new stats fields additional fields to the display without changing the client.                                            
                        ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                            "Datafeed: " + strStatsType + " file format may be incorrect. Reason: Column '"
                            + arrColInfo[i].DatafeedName + "' is missing.");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Merges one data row into tblStats. The first two column entries form the key: both
        /// values are read and cleaned, the first loses its tag word, and the row with the same
        /// pair is looked up or a new one is added. Each remaining column with a known header
        /// position is then converted and written. Returns false when a key column is absent or
        /// empty, or on any exception, which is logged.
        /// </summary>
        protected virtual bool processStatsData(string[] astrFields, string[] astrRowData, int nLineNdx, 
            DbColumnInfo[] arrColInfo, DataTable tblStats, string strStatsType)
        {
            try
            {            
                string strPrimaryKey = string.Empty;
                int nPrimaryKeyIndex = arrColInfo[0].DatafeedIndex;
                if (nPrimaryKeyIndex < 0)
                {
                    // A key column missing from the header means no row can be matched.
                    return false; // Primary key must be present
                }
                else
                {
                    // A data row shorter than the header is logged but not rejected yet; the key
                    // stays empty and the emptiness check after both keys are read turns the row
                    // away.
                    if (astrRowData.Length <= nPrimaryKeyIndex)
                    {
                        ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague +
                            "Datafeed: The '" + arrColInfo[0].DatafeedName + "' field is missing in on line "
                            + nLineNdx.ToString() + ".");
                    }
                    else
                    {
                        strPrimaryKey = cleanFileData(astrRowData[nPrimaryKeyIndex]);
                    }
                }
                // Removes the first XmlTag segment, as a whole word, from the key text. For
                // Standings the tag is "Division/DivisionName", so "Pacific Division" becomes
                // "Pacific", while the player tag "team" leaves "Steamers" whole. The IndexOf
                // test ignores case but the removal matches case, so "Pacific DIVISION" is left
                // as it is.
                string[] astTags = arrColInfo[0].XmlTag.Split('/');
                int nIndex = strPrimaryKey.IndexOf(astTags[0], StringComparison.CurrentCultureIgnoreCase);
                if (nIndex >= 0)
                {
                    strPrimaryKey = Regex.Replace(strPrimaryKey, @"\b" + Regex.Escape(astTags[0]) + @"\b", "").Trim();
                }

                string strKey = string.Empty;
                nPrimaryKeyIndex = arrColInfo[1].DatafeedIndex;
                if (nPrimaryKeyIndex < 0)
                {
                    return false; // Key must be present
                }
                else
                {
                    if (astrRowData.Length <= nPrimaryKeyIndex)
                    {
                        ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague +
                            "Datafeed: The '" + arrColInfo[1].DatafeedName + "' field is missing in on line "
                            + nLineNdx.ToString() + ".");
                    }
                    else
                    {
                        strKey = cleanFileData(astrRowData[nPrimaryKeyIndex]);
                    }
                }
                // Both keys must be non-empty. A first key made only of the removed tag word ends
                // up empty here, and the row is dropped.
                if (strPrimaryKey.Length < 1 || strKey.Length < 1) return false;

                DataRow drStatsRow = null;
                // The filter escapes single quotes by doubling them, so a key St. John's is
                // matched as 'St. John''s'. The view also sees rows added earlier in the same
                // load, so a key pair repeated in one file updates the same row and the later
                // line's values win.
                DataView dvPlayer = new DataView(tblStats);
                try
                {
                    string strFilter = "( " + arrColInfo[0].DbName + " = '" + strPrimaryKey.Replace("'","''") + "') AND ("
                        + arrColInfo[1].DbName + " = '" + strKey.Replace("'", "''") + "')";
                     
                    dvPlayer.RowFilter = strFilter;
                    if (dvPlayer.Count > 0)
                    {
                        drStatsRow = dvPlayer[0].Row;
                        // With duplicates only the first row in the view is updated; the others
                        // keep their old values.
                        if (dvPlayer.Count > 1)
                        {                            
                            ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                                "Datafeed: " + dvPlayer.Count.ToString() + " duplicate entries found for " + arrColInfo[0].DbName + "='" + strPrimaryKey + "' and "
                                + arrColInfo[1].DbName + "='" + strKey + "' on line " + nLineNdx.ToString() + ".");
                        }
                    }
                }
                catch(Exception e)
                {
                    // If the filter cannot be evaluated, the lookup counts as no match and a new
                    // row is added below.
                    ErrorLog.Log(ErrorLogType.Warning, m_strLeague + 
                        "Datafeed: Unable to find data for " + arrColInfo[0].DbName + "='" + strPrimaryKey + "' and "
                        + arrColInfo[1].DbName + "='" + strKey + "' on line " + nLineNdx.ToString() + ". Reason: " + e.Message);
                }
                // A new row gets only the two key values here; the loop below fills the rest, and
                // the ID comes from the AutoIncrement column.
                if (drStatsRow == null)
                {
                    drStatsRow = tblStats.NewRow();
                    drStatsRow[arrColInfo[0].DbName] = strPrimaryKey;
                    drStatsRow[arrColInfo[1].DbName] = strKey;
                    tblStats.Rows.Add(drStatsRow);
                }

                // process data for every column type.            
                for (int i = 2; i < arrColInfo.Length; i++ )
                {
                    // A column whose header was missing (index -1) is not written at all, so an
                    // existing row keeps its previous value and a new row keeps DBNull.
                    object colValue = DBNull.Value;                    
                    int nDataFieldNdx = arrColInfo[i].DatafeedIndex;
                    if (nDataFieldNdx >= 0)
                    {
                        string strData = string.Empty;
                        // A known column past the end of a short row is logged and converted from
                        // an empty string, which gives 0, false or empty text.
                        if (astrRowData.Length <= nDataFieldNdx)
                        {
                            ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                                "Datafeed: The '" + arrColInfo[i].DatafeedName + "' field is missing in on line "
                                + nLineNdx.ToString() + ".");
                        }
                        else
                        {
                            strData = cleanFileData(astrRowData[nDataFieldNdx]);
                        }
                        
                        colValue = getDbValueFromString(strData, arrColInfo[i].DbType);                        
                        
                        drStatsRow[arrColInfo[i].DbName] = colValue;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague + 
                    "Datafeed: failed to parse " + strStatsType + " file data on line " 
                    + nLineNdx.ToString() + ". Reason: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Loads one comma-separated feed file: the first non-empty line is the header, handed to
        /// processStatsFields, and each later non-empty line goes to processStatsData. After the
        /// whole file is read, every pending change in tblStats, including edits made elsewhere, is
        /// written through adpStats in one Update call. Rows absent from the file are never
        /// removed. Returns false if the header is rejected, in which case this call writes
        /// nothing, or on any exception, which is logged.
        /// </summary>
        protected virtual bool loadStats(string strFile, DbColumnInfo[] arrColInfo, DataTable tblStats,
            OleDbDataAdapter adpStats, string strStatsType)
        {            
            try
            {
                string[] astrFields = null;
                string strLine = string.Empty;
                int nLineNdx = 0;
                using (StreamReader sr = new StreamReader(strFile))
                {
                    while ((strLine = sr.ReadLine()) != null)
                    {                
                        // The counter advances on blank lines too, so logged line numbers are
                        // 1-based positions in the file.
                        nLineNdx++;
                        strLine = strLine.Trim();
                        if (strLine.Length < 1) continue;
                        // Every comma starts a new field; quote characters are removed later,
                        // field by field, in cleanFileData.
                        string[] astrRowData = strLine.Split(',');
                        
                        if (astrFields == null)
                        {
                            astrFields = astrRowData;
                            // astrFields is the same array as astrRowData, trimmed in place, and
                            // serves as the header for all later lines.
                            for (int i = 0; i < astrFields.Length; i++) astrFields[i] = astrFields[i].Trim();

                            if (!processStatsFields(astrFields, arrColInfo, strStatsType))
                            {
                                return false;
                            }
                            continue;
                        }


                        // The result is ignored: a rejected row is skipped after logging and the
                        // rest of the file still loads.
                        processStatsData(astrFields, astrRowData, nLineNdx, arrColInfo, tblStats, strStatsType);
                    }
                }

                // If Update throws, the catch below logs it and the table keeps its pending
                // changes for the next write.
                DataTable dtChanges = tblStats.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    adpStats.Update(dtChanges);
                    tblStats.AcceptChanges();
                }                
                return true;
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague + 
                    "Datafeed: failed to load " + strStatsType + " file. Reason: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Follows astrElemTags from nStartIndex down one child element per tag and returns the
        /// trimmed text of the last one. With tags {"player","name"} and start 1, a call on a
        /// player element returns the text of its name child. Element takes the first child with a
        /// given name, and a missing step or a start past the end gives an empty string.
        /// </summary>
        protected virtual string getChildElemValue(XElement xelParent, string[] astrElemTags, int nStartIndex)
        {
            if (nStartIndex >= astrElemTags.Length)
                return string.Empty;

            XElement xelChild = xelParent.Element(astrElemTags[nStartIndex]);
            if (xelChild == null)
                return string.Empty;

            if (nStartIndex == astrElemTags.Length - 1)
                return xelChild.Value.Trim();

            nStartIndex++;
            return getChildElemValue(xelChild, astrElemTags, nStartIndex);
        }
        
        /// <summary>
        /// XML loader used for standings. For a tag "a/b" in entry 0, every a element is a group
        /// keyed by the text of its first b child, or by its whole text for a one-segment tag;
        /// entry 1's tag picks the records inside each group the same way. Records are merged into
        /// tblStats by the key pair as in processStatsData, and all pending changes are written
        /// once at the end. Returns false on any exception, which is logged.
        /// </summary>
        protected virtual bool loadStatsXml(string strFile, DbColumnInfo[] arrColInfo, DataTable tblStats,
            OleDbDataAdapter adpStats, string strStatsType)
        {
            try
            {
                XDocument xdoc = XDocument.Load(strFile);
                if (xdoc == null)
                    return false;

                string strPrimaryKey = string.Empty;
                string strKey = string.Empty;                
                string[] astTags = arrColInfo[0].XmlTag.Split('/');

                // Descendants searches at every depth, so a group element nested inside another
                // group is also visited on its own.
                foreach (XElement xelParent in xdoc.Descendants(astTags[0]))
                {
                    // For a one-segment tag the key is the group's whole text, which includes the
                    // text of all its child elements.
                    if (astTags.Length > 1)
                        strPrimaryKey = getChildElemValue(xelParent, astTags, 1);
                    else
                        strPrimaryKey = xelParent.Value.Trim();
                        
                    if (strPrimaryKey.Length < 1) continue;

                    // Same whole-word tag removal as for CSV keys.
                    int nIndex = strPrimaryKey.IndexOf(astTags[0], StringComparison.CurrentCultureIgnoreCase);
                    if (nIndex >= 0)
                    {
                        strPrimaryKey = Regex.Replace(strPrimaryKey, @"\b" + Regex.Escape(astTags[0]) + @"\b", "").Trim();
                    }

                    string[] astKeyTags = arrColInfo[1].XmlTag.Split('/');
                    // Records are searched at any depth inside the group.
                    foreach (XElement xelEntry in xelParent.Descendants(astKeyTags[0]))
                    {
                        if (astKeyTags.Length > 1)
                            strKey = getChildElemValue(xelEntry, astKeyTags, 1);
                        else
                            strKey = xelEntry.Value.Trim();
                        
                        // Records with an empty key are skipped, leaving their rows untouched.
                        if (strKey.Length < 1) continue;

                        // Lookup and row creation match processStatsData, so a repeated key pair
                        // updates one row and the last record wins.
                        DataRow drStatsRow = null;
                        DataView dvPlayer = new DataView(tblStats);
                        try
                        {
                            string strFilter = "( " + arrColInfo[0].DbName + " = '" + strPrimaryKey.Replace("'", "''") + "') AND ("
                                + arrColInfo[1].DbName + " = '" + strKey.Replace("'", "''") + "')";

                            dvPlayer.RowFilter = strFilter;
                            if (dvPlayer.Count > 0)
                            {
                                drStatsRow = dvPlayer[0].Row;
                                if (dvPlayer.Count > 1)
                                {
                                    ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                                        "Datafeed: " + dvPlayer.Count.ToString() + " duplicate entries found for " + arrColInfo[0].DbName + "='" + strPrimaryKey + "' and "
                                        + arrColInfo[1].DbName + "='" + strKey + "'.");
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            ErrorLog.Log(ErrorLogType.Warning, m_strLeague + 
                                "Datafeed: Unable to find data for " + arrColInfo[0].DbName + "='" + strPrimaryKey  + "' and " 
                                + arrColInfo[1].DbName + "='" + strKey + "'. Reason: " + e.Message);
                        }

                        if (drStatsRow == null)
                        {
                            drStatsRow = tblStats.NewRow();
                            drStatsRow[arrColInfo[0].DbName] = strPrimaryKey;
                            drStatsRow[arrColInfo[1].DbName] = strKey;
                            tblStats.Rows.Add(drStatsRow);
                        }

                        for (int i = 2; i < arrColInfo.Length; i++)
                        {
                            // Columns without an XmlTag are never written here, so their stored
                            // values survive every XML load.
                            if (arrColInfo[i].XmlTag.Length < 1) continue;

                            string strData = string.Empty;
                            string[] astChildTags = arrColInfo[i].XmlTag.Split('/');
                            // The first path segment must be a direct child of the record. When it
                            // is missing the empty string is converted, so the column is set to 0,
                            // false or empty text rather than kept, unlike a missing CSV header.
                            XElement xel = xelEntry.Element(astChildTags[0]);
                            if (xel != null)
                            {
                                if (astChildTags.Length > 1)
                                    strData = getChildElemValue(xel, astChildTags, 1);
                                else
                                    strData = xel.Value.Trim();
                            }

                            object colValue = getDbValueFromString(strData, arrColInfo[i].DbType);
                            drStatsRow[arrColInfo[i].DbName] = colValue;
                        }
                    }
                }
                
                // All pending changes, including any made elsewhere on the table, are written at
                // once.
                DataTable dtChanges = tblStats.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    adpStats.Update(dtChanges);
                    tblStats.AcceptChanges();
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague + 
                    "Datafeed: failed to load " + strStatsType + "Xml file. Reason: " + e.Message);
            }
            return false;
        }
        
        /// <summary>
        /// XML loader used for players and goalies. It follows loadStatsXml but keeps the group key
        /// as read, with no tag-word removal, and strips a "(total)" marker from keys when the key
        /// column is named Name.
        /// </summary>
        protected virtual bool loadPlayerStatsXml(string strFile, DbColumnInfo[] arrColInfo, DataTable tblStats,
            OleDbDataAdapter adpStats, string strStatsType)
        {
            try
            {
                XDocument xdoc = XDocument.Load(strFile);
                if (xdoc == null)
                    return false;

                string strPrimaryKey = string.Empty;
                string strKey = string.Empty;
                string[] astTags = arrColInfo[0].XmlTag.Split('/');

                foreach (XElement xelPlayersParent in xdoc.Descendants(astTags[0]))
                {
                    if (astTags.Length > 1)
                        strPrimaryKey = getChildElemValue(xelPlayersParent, astTags, 1);
                    else
                        strPrimaryKey = xelPlayersParent.Value.Trim();

                    if (strPrimaryKey.Length < 1) continue;

                    string[] astKeyTags = arrColInfo[1].XmlTag.Split('/');
                    // Records are found at any depth inside the group element, in document order.
                    var elements = xelPlayersParent.Descendants(astKeyTags[0]);
                    foreach (XElement xelPlayerEntry in elements)
                    {
                        if (xelPlayerEntry != null)
                        {
                            if (astKeyTags.Length > 1)
                                strKey = getChildElemValue(xelPlayerEntry, astKeyTags, 1);
                            else
                                strKey = xelPlayerEntry.Value.Trim();
                        }

                        if (strKey.Length < 1) continue;
                        // Applies only when the key column's DbName is exactly "Name": "A. Player
                        // (total)" becomes "A. Player", so a total record merges into the same row
                        // as the plain name, and whichever comes later in the file sets the
                        // values.
                        if (arrColInfo[1].DbName == "Name" && strKey.Contains("(total)"))
                        {
                            strKey = strKey.Replace("(total)", string.Empty).Trim();                        
                        }

                        DataRow drStatsRow = null;
                        DataView dvPlayer = new DataView(tblStats);
                        try
                        {
                            string strFilter = "( " + arrColInfo[0].DbName + " = '" + strPrimaryKey.Replace("'", "''") + "') AND ("
                                + arrColInfo[1].DbName + " = '" + strKey.Replace("'", "''") + "')";

                            dvPlayer.RowFilter = strFilter;
                            if (dvPlayer.Count > 0)
                            {
                                drStatsRow = dvPlayer[0].Row;
                                if (dvPlayer.Count > 1)
                                {
                                    ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                                        "Datafeed: " + dvPlayer.Count.ToString() + " duplicate entries found for " + arrColInfo[0].DbName + "='" + strPrimaryKey + "' and "
                                        + arrColInfo[1].DbName + "='" + strKey + "'.");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ErrorLog.Log(ErrorLogType.Warning, m_strLeague +
                                "Datafeed: Unable to find data for " + arrColInfo[0].DbName + "='" + strPrimaryKey + "' and "
                                + arrColInfo[1].DbName + "='" + strKey + "'. Reason: " + e.Message);
                        }

                        if (drStatsRow == null)
                        {
                            drStatsRow = tblStats.NewRow();
                            drStatsRow[arrColInfo[0].DbName] = strPrimaryKey;
                            drStatsRow[arrColInfo[1].DbName] = strKey;
                            tblStats.Rows.Add(drStatsRow);
                        }

                        // Columns are read exactly as in loadStatsXml: a missing element writes 0,
                        // false or empty text, and columns without an XmlTag are left alone.
                        for (int i = 2; i < arrColInfo.Length; i++)
                        {
                            if (arrColInfo[i].XmlTag.Length < 1) continue;

                            string strData = string.Empty;
                            string[] astChildTags = arrColInfo[i].XmlTag.Split('/');
                            XElement xel = xelPlayerEntry.Element(astChildTags[0]);
                            if (xel != null)
                            {
                                if (astChildTags.Length > 1)
                                    strData = getChildElemValue(xel, astChildTags, 1);
                                else
                                    strData = xel.Value.Trim();
                            }

                            object colValue = getDbValueFromString(strData, arrColInfo[i].DbType);
                            drStatsRow[arrColInfo[i].DbName] = colValue;
                        }
                    }

                }

                DataTable dtChanges = tblStats.GetChanges();
                if (dtChanges != null && dtChanges.Rows.Count > 0)
                {
                    adpStats.Update(dtChanges);
                    tblStats.AcceptChanges();
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, m_strLeague +
                    "Datafeed: failed to load " + strStatsType + "Xml file. Reason: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Binds the CSV loader to the player column array, table, adapter and log label; the two
        /// wrappers below do the same for goalies and standings.
        /// </summary>
        protected virtual bool loadPlayerStats(string strFile)
        {
            return loadStats(strFile, PlayerStatsColInfo, m_dtPlayerStats, m_adapterPlayerStats, "PlayerStats");
        }

        protected virtual bool loadGoalieStats(string strFile)
        {
            return loadStats(strFile, GoalieStatsColInfo, m_dtGoalieStats, m_adapterGoalieStats, "GoalieStats");
        }

        protected virtual bool loadStandings(string strFile)
        {
            return loadStats(strFile, StandingsColInfo, m_dtStandings, m_adapterStandings, "Standings");
        }
                
        /// <summary>
        /// Player and goalie XML loads both go through loadPlayerStatsXml; only the column array,
        /// table and adapter differ, and those decide which elements are read.
        /// </summary>
        protected virtual bool loadPlayerStatsXml(string strFile)
        {
            return loadPlayerStatsXml(strFile, PlayerStatsColInfo, m_dtPlayerStats, m_adapterPlayerStats, "PlayerStats");
        }

        protected virtual bool loadGoalieStatsXml(string strFile)
        {
            return loadPlayerStatsXml(strFile, GoalieStatsColInfo, m_dtGoalieStats, m_adapterGoalieStats, "GoalieStats");
        }
        
        /// <summary>
        /// Standings use the general XML loader, which also removes the tag word from the group
        /// key.
        /// </summary>
        protected virtual bool loadStandingsXml(string strFile)
        {
            return loadStatsXml(strFile, StandingsColInfo, m_dtStandings, m_adapterStandings, "Standings");
        }

    }

}
