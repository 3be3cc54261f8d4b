/*
 * Starts the scorebug client. Main calls Start, which stops at the lockout date, reads
 * preferences, picks the league's datafeed, builds the team list, sets the scoreboard controller
 * from the home team and connects to the graphics server. When that server cannot be opened, Start
 * uses a local XPR in offline mode instead. Main shows FormMain only when Start succeeds, and it
 * closes the graphics connection after the form's message loop ends. Start also copies the league
 * and team fields that LoadTeams derives from the standings onto Globals.xpr.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MineRia;

namespace HockeyScorebugClient
{
    static class Program
    {
        /// <summary>
        /// The version of the graphics interface that the client asks the server for.
        /// </summary>
        private const int GraphicsVersion = 1;

        [STAThread]
        static void Main()
        {
            // Start returns false only in the lockout case. That happens before any connection is
            // opened, so there is nothing to close.
            if (!Start())
            {
                return;
            }

            Application.EnableVisualStyles();
            // The form is stored in Globals before Run, so it can be reached through
            // Globals.formMain while the message loop runs.
            Globals.formMain = new FormMain();
            Application.Run(Globals.formMain);

            // This runs after the main form closes. Globals.xpr is not null here, because Start
            // replaces a missing or failed server object with a local XPR before it returns true.
            Globals.xpr.Close(Globals.ClientID);
        }

        /// <summary>
        /// Reads the settings, opens the league's database, builds the teams and opens the
        /// graphics, offline through XPR when the server can't be reached. Returns false, and
        /// nothing is started, once the lockout date has passed.
        /// </summary>
        public static bool Start()
        {
            // The comparison is strict, so the client still runs on the lockout date itself and is
            // refused from the next day on.
            if (Globals.EnableLockout && DateTime.Today > Globals.LockoutDate)
            {
                MessageBox.Show("This version of the client expired on " + Globals.LockoutDate.ToLongDateString() + ".",
                    "Hockey Scorebug Client", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            Globals.ReadInitPreferences();
            // The league path ends in a backslash so file names can be appended directly. For
            // example, a folder ending in a backslash plus "OHL" gives a path ending in "OHL\".
            Globals.LeaguePath = Globals.LeaguesFolder + Globals.League + @"\";
            Globals.InitLeaguePaths();
            Globals.ReadPreferences();

            Datafeed.Initialize();
            // This is an exact, case-sensitive match. Only "OHL" gets its own datafeed; every
            // other league name goes to the generic feed, which is given the name.
            if (Globals.League == "OHL")
            {
                Globals.Datafeed = new OHLDatafeed();
            }
            else
            {
                Globals.Datafeed = new GenericDatafeed(Globals.League);
            }

            // Controllers are read before LoadTeams because LoadTeams looks up each team's
            // controller. The datafeed must already exist because LoadTeams reads its standings.
            Utils.ReadControllers(Globals.ControllersFile, Globals.TeamControllers);
            LoadTeams();
            Globals.Controller.SetController(Utils.GetTeamController(Globals.HTeam));

            string strErrMsg = String.Empty;
            Globals.xpr = Utils.GetRemoteObject();
            try
            {
                // A null remote object skips Open and falls through to the offline branch below.
                if (Globals.xpr != null && !Globals.xpr.Open(GraphicsVersion, Globals.ClientID, ref strErrMsg))
                {
                    ErrorLog.Log(ErrorLogType.Nonfatal, "Unable to open the graphics server. Reason: " + strErrMsg);
                    Globals.xpr = null;
                }
            }
            catch (Exception x)
            {
                ErrorLog.Log(ErrorLogType.Nonfatal, "Unable to reach the graphics server at " + Globals.IPaddress + ":" + Globals.Port.ToString() + ". Reason: " + x.Message);
                Globals.xpr = null;
            }
            // Both failure paths end here. Offline mode is set, and a local XPR is opened with the
            // same version and client ID; the result of that Open is not checked.
            if (Globals.xpr == null)
            {
                Globals.OfflineMode = true;
                Globals.xpr = new XPR();
                Globals.xpr.Open(GraphicsVersion, Globals.ClientID, ref strErrMsg);
            }

            // The team fields come from LoadTeams. A team that is missing from the standings gives
            // an empty code and city here.
            Globals.xpr.league = Globals.League;
            Globals.xpr.leagueLogo = Globals.LeagueLogoFN;
            Globals.xpr.animateOff = Globals.AnimateOff;
            Globals.xpr.clockCountUp = Globals.ClockCountUp;
            Globals.xpr.vteam = Globals.VTeamShort;
            Globals.xpr.vteamFull = Globals.VTeam;
            Globals.xpr.vteamCity = Globals.VTeamCity;
            Globals.xpr.vteamName = Utils.GetTeamBaseName(Globals.VTeam);
            Globals.xpr.hteam = Globals.HTeamShort;
            Globals.xpr.hteamFull = Globals.HTeam;
            Globals.xpr.hteamCity = Globals.HTeamCity;
            Globals.xpr.hteamName = Utils.GetTeamBaseName(Globals.HTeam);
            return true;
        }

        /// <summary>
        /// Builds Globals.Teams from the standings, and from them the visiting and home teams'
        /// codes and cities.
        /// </summary>
        public static void LoadTeams()
        {
            // The list is cleared first so that a repeated call rebuilds it instead of adding
            // duplicate teams.
            Globals.Teams.Clear();
            foreach (DataRow dr in Globals.Datafeed.Standings.Rows)
            {
                string strTeam = dr["Team"].ToString();
                Globals.Teams.Add(new TeamInfo(strTeam, dr["ShortName"].ToString(), Utils.GetTeamBaseName(strTeam),
                    dr["City"].ToString(), Utils.GetTeamController(strTeam)));
            }

            // If a name is not found in the rebuilt list, the result is null, and the lines below
            // turn that into empty strings instead of failing.
            TeamInfo tiVisitor = Utils.GetTeamDataFor(Globals.VTeam);
            TeamInfo tiHome = Utils.GetTeamDataFor(Globals.HTeam);
            Globals.VTeamShort = tiVisitor != null ? tiVisitor.code : String.Empty;
            Globals.VTeamCity = tiVisitor != null ? tiVisitor.city : String.Empty;
            Globals.HTeamShort = tiHome != null ? tiHome.code : String.Empty;
            Globals.HTeamCity = tiHome != null ? tiHome.city : String.Empty;
        }
    }
}
