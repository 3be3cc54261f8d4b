/*
 * Gives each case a fresh client environment and removes it afterwards. The constructor makes a
 * uniquely named temp folder and points the league paths, file names, loopback address and a free
 * port in Globals at it. It also resets the team, controller, clock and auto-pilot globals and
 * puts the empty league database beside the test host before Datafeed.Initialize. AddTeams writes
 * the settings and controller files and two standings rows. Dispose unregisters the http channel
 * and deletes the machine-wide settings file and the folder. Globals is static, so the assembly
 * attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using HockeyScorebugClient;
using MineRia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HockeyScorebug.Tests
{
    /// <summary>
    /// A league in a folder of its own, with settings files of its own, and the client's globals
    /// as they are when the program starts. Removed when disposed.
    /// </summary>
    public sealed class TestLeague : IDisposable
    {
        /// <summary>
        /// Ends with a directory separator so file names can be appended directly.
        /// </summary>
        public readonly string Folder;

        public TestLeague()
        {
            // One id names both the folder and the settings file, keeping them apart from other
            // runs.
            string strId = Guid.NewGuid().ToString("N");
            Folder = Path.Combine(Path.GetTempPath(), "hsb-" + strId) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Folder);

            // The start's settings file sits in the machine-wide folder; each test has its own.
            Globals.SettingsFile = "settings-" + strId + ".ini";
            Globals.League = "NHL";
            Globals.LeaguesFolder = Folder;
            // The league's folder inside Folder, ending in a backslash; it is not created here.
            Globals.LeaguePath = Folder + Globals.League + @"\";
            Globals.IPaddress = "127.0.0.1";
            // The port had no listener when FreePort checked, so start finds no server unless a
            // case publishes one.
            Globals.Port = FreePort();
            Globals.GoalieStatsFN = "goalie-stats.csv";
            Globals.PlayerStatsFN = "player-stats.csv";
            Globals.StandingsFN = "standings.csv";
            Globals.PlayerStatsXmlFN = "playerstats.xml";
            Globals.LeagueStatsXmlFN = "leaguestats.xml";
            Globals.PlayerStatsINI = "player-stats.ini";
            Globals.ControllersFile = Globals.BaseControllersFile;
            Globals.VTeam = Globals.HTeam = String.Empty;
            Globals.ClockCountUp = false;
            Globals.AutoPilotShowSec10 = true;
            Globals.AutoPilotManualScores = Globals.AutoPilotManualClock = Globals.AutoPilotManualPeriods = false;
            Globals.AutoPilotManualPenalties = Globals.AutoPilotManualShotsOnGoal = false;
            Globals.OfflineMode = false;
            // With no XPR set, start has to supply one.
            Globals.xpr = null;
            Globals.Teams.Clear();
            Globals.TeamControllers.Clear();
            Globals.Controller = new HockeyController();

            // The program finds empty_League.mdb beside itself; here that is the test host's folder.
            string strEmptyDb = Path.Combine(Application.StartupPath, Globals.EmptyLeagueDbName);
            // Copied from the assembly's base folder only when missing from
            // Application.StartupPath.
            if (!File.Exists(strEmptyDb))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Globals.EmptyLeagueDbName), strEmptyDb);
            }
            Datafeed.Initialize();
        }

        /// <summary>
        /// Adds one Atlantic-division standings row with the team's full name, short code and city.
        /// </summary>
        static void addTeam(Datafeed df, string strTeam, string strCode, string strCity)
        {
            DataRow dr = df.Standings.NewRow();
            dr["Division"] = "Atlantic";
            dr["Team"] = strTeam;
            dr["ShortName"] = strCode;
            dr["City"] = strCity;
            df.Standings.Rows.Add(dr);
        }

        /// <summary>
        /// The machine-wide settings point at the test's league, whose settings name the teams and
        /// whose standings and controllers file hold them.
        /// </summary>
        public void AddTeams()
        {
            // Writes the current globals, which name this league, to the machine-wide settings
            // file.
            Globals.WriteInitPreferences();
            Directory.CreateDirectory(Globals.LeaguePath);
            IniFile inf = new IniFile(Globals.LeaguePath + Globals.SettingsFile);
            inf.WriteValue("Hockey", "Visitor Team", "Toronto Maple Leafs");
            inf.WriteValue("Hockey", "Home Team", "Ottawa Senators");
            // Only Ottawa has a controller line, so only the home team's controller is known.
            File.WriteAllText(Globals.LeaguePath + "Controllers.txt", "Ottawa Senators;Daktronics\n");

            Datafeed df = new GenericDatafeed(Globals.League);
            addTeam(df, "Ottawa Senators", "OTT", "Ottawa");
            addTeam(df, "Toronto Maple Leafs", "TOR", "Toronto");
            string strErr = String.Empty;
            // Saves the rows through the datafeed, and the error text becomes the failure message
            // if saving fails.
            Assert.True(df.UpdateStandings(ref strErr), strErr);
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, read from the local endpoint before the
            // listener stops.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }

        /// <summary>
        /// Runs the action, closing each message box it shows; returns their captions.
        /// </summary>
        public static List<string> CloseMessageBoxes(Action action)
        {
            List<string> lstCaptions = new List<string>();
            // A Windows Forms timer ticks through this thread's message loop, which a modal box
            // keeps running while action waits on it, so the tick can close the box.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Copied first because closing a form changes Application.OpenForms while it is
                // being walked.
                List<Form> lstForms = new List<Form>();
                foreach (Form form in Application.OpenForms)
                {
                    lstForms.Add(form);
                }
                foreach (Form form in lstForms)
                {
                    // Only modal forms are counted and closed; a shown non-modal window stays
                    // open.
                    if (form.Modal)
                    {
                        lstCaptions.Add(form.Text);
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return lstCaptions;
        }

        public void Dispose()
        {
            // An http channel left registered is removed before the files are deleted.
            IChannel channel = ChannelServices.GetChannel("http");
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
            }
            // The machine-wide settings file lives outside Folder, so it is deleted on its own.
            File.Delete(Utils.SystemDataFolder() + Globals.SettingsFile);
            Directory.Delete(Folder, true);
        }
    }
}
