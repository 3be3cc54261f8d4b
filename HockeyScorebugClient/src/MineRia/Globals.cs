/*
 * Holds the client's shared settings and league state in static fields, and loads and saves them
 * from two INI files. ReadInitPreferences reads the machine-wide file in the system data folder:
 * network, league and serial-port values. Once LeaguePath and League are set, InitLeaguePaths
 * turns the bare data-file names into full league paths and creates the league folders.
 * ReadPreferences then reads the per-league file. Utils adds team and controller lookups over
 * Globals.Teams and Globals.TeamControllers, player-label parsing, remoting setup and WinForms
 * button and combo helpers. DbColumnInfo describes how one database column maps to a datafeed
 * field and an XML tag.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using HockeyRemote;
using HockeyScorebugClient;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting;
using System.Windows.Forms;


namespace MineRia
{
    /// <summary>
    /// Static state read by the whole client. Several string fields start as bare file names or
    /// relative fragments, and InitLeaguePaths later replaces them with full paths. Code that reads
    /// them before that runs gets the short form.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// Meant for String.Format, where {0} is filled with the database file path to build an OLE
        /// DB connection string.
        /// </summary>
        public const string DbConnFmtString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};Mode=ReadWrite;Persist Security Info=false";

        public const string SupportDbName = "Support.mdb";
        public const string LeagueDbName = "League.mdb";
        public const string EmptySupportDbName = "empty_Support.mdb";
        public const string EmptyLeagueDbName = "empty_League.mdb";

        public static bool EnableLockout = false;
        public static DateTime LockoutDate = new DateTime(2013, 1, 31);                // 31 Jan 2013

        public static bool OfflineMode = false;

        public static bool AnimateOff = false;
        public static bool AutoStartClockOnScoreBugOn = true;

        public static string League = "NHL";
        /// <summary>
        /// Must end with a backslash, because GetHeadshotsPath and its sibling methods join it to
        /// the league name with no separator. A value read from the INI file without the trailing
        /// backslash gives a malformed path.
        /// </summary>
        public static string LeaguesFolder = @"C:\Elrofen Lake\Hockey\Leagues\";
        public static string LeaguePath = String.Empty;
        /// <summary>
        /// Starts as a relative fragment. InitLeaguePaths overwrites it, and the two fields below,
        /// with full per-league folder paths that end in a backslash.
        /// </summary>
        public static string SponsorsPath = @"\Sponsors";
        public static string LogosPath = @"\Logos";
        public static string HeadshotsPath = @"\Headshots";

        public static string BaseControllersFile = @"\Controllers.txt";
        /// <summary>
        /// The base name is kept apart because InitLeaguePaths overwrites ControllersFile with
        /// LeaguePath prepended. That leading backslash lets the join work when LeaguePath has no
        /// trailing separator.
        /// </summary>
        public static string ControllersFile = BaseControllersFile;

        public static string ClientID = String.Empty;

        public static IHockeyRemote xpr = null;

        /// <summary>
        /// Together with Port, this builds the server URL in Utils.GetRemoteObject. Both can be
        /// overridden from the Network section of the machine-wide INI file.
        /// </summary>
        public static string IPaddress = "127.0.0.1";
        public static int Port = 65100;

        public static IDatafeed Datafeed = null;

        public static FormMain formMain = null;

        public static string SettingsFile = "settings.ini";

        /// <summary>
        /// Searched by long name or code in Utils.GetShortTeamName, GetTeamFullNameFromCode and
        /// GetTeamDataFor. The first match wins.
        /// </summary>
        public static List<TeamInfo> Teams = new List<TeamInfo>();

        /// <summary>
        /// Default list for Utils.GetTeamController(string). Utils.ReadControllers clears and
        /// refills a list like this from the controllers file.
        /// </summary>
        public static List<ControllerInfo> TeamControllers = new List<ControllerInfo>();

        public static string VTeam = String.Empty;
        public static string HTeam = String.Empty;
        public static string VTeamShort = String.Empty;
        public static string HTeamShort = String.Empty;
        public static string VTeamCity = String.Empty;
        public static string HTeamCity = String.Empty;

        public static string BigScoreTitle = String.Empty;

        public static string GoalieStatsINI = "goalie-stats.ini";
        public static string PlayerStatsINI = "player-stats.ini";
        public static string StandingsINI = "standings.ini";

        /// <summary>
        /// These start as bare names. InitLeaguePaths prefixes them with LeaguePath, and
        /// ReadPreferences may then replace them with values from the Datafeed section.
        /// </summary>
        public static string GoalieStatsFN = "goalie-stats.csv";
        public static string PlayerStatsFN = "player-stats.csv";
        public static string StandingsFN = "standings.csv";

        public static string PlayerStatsXmlFN = "playerstats.xml";
        public static string LeagueStatsXmlFN = "leaguestats.xml";
        public static string PlayerStatsXmlUrl = "http://cluster.leaguestat.com/xml/team/ohl/-1/YOUR_API_KEY";
        public static string LeagueStatsXmlUrl = "http://cluster.leaguestat.com/xml/?client_code=ohl&league_code=ohl&standings=1";
        
        /// <summary>
        /// ClockCountUp is the live setting. ClockCountUpWanted is the one WritePreferences saves,
        /// so a runtime change to ClockCountUp alone is not persisted.
        /// </summary>
        public static bool ClockCountUp = false;
        public static bool ClockCountUpWanted = false;

        public static int ShootOutShotsPerRound = 3;

        // League Logo
        public static string LeagueLogoFN = String.Empty;

        // AutoPilot

        public static bool PPAutoShowStats = false;
        public static bool LogoScoreBugPPAutoShow = false;

        public static bool AutoPilot= false;        
        public static bool AutoPilotManualClock= false;        
        public static bool AutoPilotManualPenalties= false;        
        public static bool AutoPilotManualPeriods= false;        
        public static bool AutoPilotManualScores= false;        
        public static bool AutoPilotManualShotsOnGoal = false;        
        public static bool AutoPilotShowSec10 = true;        
        
        public static HockeyController Controller = new HockeyController();

        public static string AutoPilotPortName ="COM1";        
        public static int AutoPilotBaudRate = 9600;        
        public static short AutoPilotDataBits =8;        
        /// <summary>
        /// Kept as enum values, but stored in the INI file as text through GetStopBits/SetStopBits
        /// and GetParity/SetParity.
        /// </summary>
        public static SciCom.PortController.StopBitsValue AutoPilotStopBits = SciCom.PortController.StopBitsValue.One;        
        public static SciCom.PortController.ParityValue AutoPilotParity = SciCom.PortController.ParityValue.None;  
        
        /// <summary>
        /// Turns INI text into a stop-bits value. Text that does not match, null included, falls
        /// back to One. For example "1.5" gives OnePAR, while "3" or "" gives One.
        /// </summary>
        public static SciCom.PortController.StopBitsValue SetStopBits(string stopBits)
        {
            switch (stopBits)
            {
                case "1": return SciCom.PortController.StopBitsValue.One;
                case "1.5": return SciCom.PortController.StopBitsValue.OnePAR;
                case "2": return SciCom.PortController.StopBitsValue.Two;
            }

            return SciCom.PortController.StopBitsValue.One;
        }
                        
        /// <summary>
        /// The inverse of SetStopBits, so a value written with this reads back unchanged. Any enum
        /// member not listed here is written as "1".
        /// </summary>
        public static string GetStopBits(SciCom.PortController.StopBitsValue stopBits)
        {
            switch (stopBits)
            {
                case SciCom.PortController.StopBitsValue.One: return "1";
                case SciCom.PortController.StopBitsValue.OnePAR: return "1.5";
                case SciCom.PortController.StopBitsValue.Two: return "2";
            }

            return "1";
        }

        /// <summary>
        /// The match is exact and case-sensitive: "Even" maps to Even, but "even" falls through to
        /// None.
        /// </summary>
        public static SciCom.PortController.ParityValue SetParity(string parity)
        {
            switch (parity)
            {
                case "None": return SciCom.PortController.ParityValue.None;
                case "Odd": return SciCom.PortController.ParityValue.Odd;
                case "Even": return SciCom.PortController.ParityValue.Even;
                case "Mark": return SciCom.PortController.ParityValue.Mark;
                case "Space": return SciCom.PortController.ParityValue.Space;
            }

            return SciCom.PortController.ParityValue.None;
        }

        /// <summary>
        /// The inverse of SetParity, so the text round-trips through the INI file.
        /// </summary>
        public static string GetParity(SciCom.PortController.ParityValue parity)
        {
            switch (parity)
            {
                case SciCom.PortController.ParityValue.None : return "None";
                case SciCom.PortController.ParityValue.Odd: return "Odd";
                case SciCom.PortController.ParityValue.Even: return "Even";
                case SciCom.PortController.ParityValue.Mark: return "Mark";
                case SciCom.PortController.ParityValue.Space: return "Space";
            }

            return "None";
        }

        /// <summary>
        /// Reads the machine-wide settings file. The current field values act as defaults, so an
        /// entry that is missing leaves the built-in value in place. If the file does not exist,
        /// the built-in values are written out to create it.
        /// </summary>
        public static void ReadInitPreferences()
        {
            string strIni = Utils.SystemDataFolder() + Globals.SettingsFile;
            if (File.Exists(strIni))
            {
                IniFile inf = new IniFile(strIni);

                IPaddress = inf.ReadValueSaveIfMissing("Network", "IP Address", IPaddress);
                Port = inf.ReadValueSaveIfMissing("Network", "Port", Port);                
                League = inf.ReadValueSaveIfMissing("Hockey", "League", League);
                LeaguesFolder = inf.ReadValueSaveIfMissing("Hockey", "LeaguesFolder", LeaguesFolder);

                AutoPilotPortName = inf.ReadValueSaveIfMissing("AutoPilot", "Port", AutoPilotPortName);
                AutoPilotBaudRate = inf.ReadValueSaveIfMissing("AutoPilot", "BaudRate", AutoPilotBaudRate);
                // Data bits is read as an int and narrowed to short, so a stored value beyond the
                // short range would wrap.
                AutoPilotDataBits = (short)inf.ReadValueSaveIfMissing("AutoPilot", "DataBits", (int)AutoPilotDataBits);

                // Stop bits and parity go through their text form both ways. The default is the
                // current value turned into text, and the result is turned back into an enum, so
                // unknown text becomes One or None.
                AutoPilotStopBits = SetStopBits(inf.ReadValueSaveIfMissing("AutoPilot", "StopBits", GetStopBits(AutoPilotStopBits)));
                AutoPilotParity = SetParity(inf.ReadValueSaveIfMissing("AutoPilot", "Parity", GetParity(AutoPilotParity)));

                AutoPilotManualScores = inf.ReadValueSaveIfMissing("AutoPilot", "Manual Scores", AutoPilotManualScores);
                AutoPilotManualClock = inf.ReadValueSaveIfMissing("AutoPilot", "Manual Clock", AutoPilotManualClock);
                AutoPilotManualPeriods = inf.ReadValueSaveIfMissing("AutoPilot", "Manual Periods", AutoPilotManualPeriods);
                AutoPilotManualPenalties = inf.ReadValueSaveIfMissing("AutoPilot", "Manual Penalties", AutoPilotManualPenalties);
                AutoPilotManualShotsOnGoal = inf.ReadValueSaveIfMissing("AutoPilot", "Manual ShotsOnGoal", AutoPilotManualShotsOnGoal);

                AutoPilotShowSec10 = inf.ReadValueSaveIfMissing("AutoPilot", "Show 10ths of a Second", AutoPilotShowSec10);
            }
            else
            {
                WriteInitPreferences();
            }
        }

        /// <summary>
        /// Writes every value that ReadInitPreferences reads, with the same sections and keys, so
        /// the two stay symmetric. Keep the key names in step when adding a setting.
        /// </summary>
        public static void WriteInitPreferences()
        {
            IniFile inf = new IniFile(Utils.SystemDataFolder() + Globals.SettingsFile);

            inf.WriteValue("Network", "IP Address", IPaddress);
            inf.WriteValue("Network", "Port", Port.ToString());

            inf.WriteValue("Hockey", "League", Globals.League);
            inf.WriteValue("Hockey", "LeaguesFolder", Globals.LeaguesFolder);

            inf.WriteValue("AutoPilot", "Port", AutoPilotPortName);
            inf.WriteValue("AutoPilot", "BaudRate", AutoPilotBaudRate.ToString());
            inf.WriteValue("AutoPilot", "DataBits", AutoPilotDataBits.ToString());
            inf.WriteValue("AutoPilot", "StopBits", GetStopBits(AutoPilotStopBits));
            inf.WriteValue("AutoPilot", "Parity", GetParity(AutoPilotParity));

            inf.WriteValue("AutoPilot", "Manual Scores", AutoPilotManualScores);
            inf.WriteValue("AutoPilot", "Manual Clock", AutoPilotManualClock);
            inf.WriteValue("AutoPilot", "Manual Periods", AutoPilotManualPeriods);
            inf.WriteValue("AutoPilot", "Manual Penalties", AutoPilotManualPenalties);
            inf.WriteValue("AutoPilot", "Manual ShotsOnGoal", AutoPilotManualShotsOnGoal);

            inf.WriteValue("AutoPilot", "Show 10ths of a Second", AutoPilotShowSec10);
        }

        /// <summary>
        /// Result is LeaguesFolder + league + "\Headshots\". It ends with a separator, so callers
        /// can append a file or team subfolder directly.
        /// </summary>
        public static string GetHeadshotsPath(string strLeague)
        {
            return LeaguesFolder + strLeague + @"\Headshots\";
        }

        public static string GetLeagueLogosPath(string strLeague)
        {
            return LeaguesFolder + strLeague + @"\Logos\";
        }

        public static string GetSponsorsPath(string strLeague)
        {
            return LeaguesFolder + strLeague + @"\Sponsors\";
        }

        /// <summary>
        /// Each folder gets its own try block, so failing to create one folder does not stop the
        /// others. Failures are logged and not thrown. CreateDirectory also creates any missing
        /// parent folders, including the league folder itself.
        /// </summary>
        public static void CreateLeaguePaths(string strLeague)
        {
            string strPath = Globals.GetHeadshotsPath(strLeague);
            try
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
            }
            catch (Exception x)
            {
                ErrorLog.Log( ErrorLogType.Error, "Unable to create Headshots folder for the '" + strLeague + "'. Reason: " + x.Message);
            }

            strPath = Globals.GetLeagueLogosPath(strLeague);
            try
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
            }
            catch (Exception x)
            {
                ErrorLog.Log( ErrorLogType.Error, "Unable to create League Logos folder for the '" + strLeague + "'. Reason: " + x.Message);
            }

            strPath = Globals.GetSponsorsPath(strLeague);
            try
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
            }
            catch (Exception x)
            {
                ErrorLog.Log( ErrorLogType.Error, "Unable to create Sponsors folder for the '" + strLeague + "'. Reason: " + x.Message);
            }
        }

        /// <summary>
        /// Needs LeaguePath and League to be set first. Each call prepends LeaguePath to the
        /// current file names again, so it is meant to run once per league load. Folder paths are
        /// built from League and LeaguesFolder, not from LeaguePath.
        /// </summary>
        public static void InitLeaguePaths()
        {
            GoalieStatsFN = LeaguePath + GoalieStatsFN;
            PlayerStatsFN = LeaguePath + PlayerStatsFN;
            StandingsFN = LeaguePath + StandingsFN;
            PlayerStatsXmlFN = LeaguePath + PlayerStatsXmlFN;
            LeagueStatsXmlFN = LeaguePath + LeagueStatsXmlFN;

            ControllersFile = LeaguePath + ControllersFile;

            HeadshotsPath = GetHeadshotsPath(League);
            LogosPath = GetLeagueLogosPath(League);
            SponsorsPath = GetSponsorsPath(League);

            CreateLeaguePaths(League);
        }

        /// <summary>
        /// Reads the per-league settings file from LeaguePath. If the file is missing, the current
        /// values are written to create it. The Datafeed and League entries are read with ReadValue
        /// and are not written by WritePreferences.
        /// </summary>
        public static void ReadPreferences()
        {
            string strIni = LeaguePath + Globals.SettingsFile;
            if (File.Exists(strIni))
            {
                IniFile inf = new IniFile(strIni);

                AnimateOff = inf.ReadValueSaveIfMissing("Output", "AnimateOff", AnimateOff);
                AutoStartClockOnScoreBugOn = inf.ReadValueSaveIfMissing("Output", "AutoStartClockOnScoreBugOn", AutoStartClockOnScoreBugOn);

                ClockCountUp = inf.ReadValueSaveIfMissing("Clock", "CountUp", ClockCountUp);
                // The saved setting seeds both the live clock mode and the mode WritePreferences
                // will persist.
                ClockCountUpWanted = ClockCountUp;

                VTeam = inf.ReadValueSaveIfMissing("Hockey", "Visitor Team", VTeam);
                HTeam = inf.ReadValueSaveIfMissing("Hockey", "Home Team", HTeam);

                BigScoreTitle = inf.ReadValueSaveIfMissing("BigScore", "Title", BigScoreTitle);
                PPAutoShowStats = inf.ReadValueSaveIfMissing("Power Play", "AutoShowStats", PPAutoShowStats);

                // The default passed here is the current file name. After InitLeaguePaths that is
                // the full league path, so an absent entry keeps that path.
                GoalieStatsFN = inf.ReadValue("Datafeed", "Goalie Stats", GoalieStatsFN);
                PlayerStatsFN = inf.ReadValue("Datafeed", "Player Stats", PlayerStatsFN);
                StandingsFN = inf.ReadValue("Datafeed", "Standings", StandingsFN);

                LeagueLogoFN = inf.ReadValue("League", "LogoFN", LeagueLogoFN);
            }
            else
            {
                WritePreferences();
            }
        }

        /// <summary>
        /// Writes only the Output, Clock, Hockey, BigScore and Power Play values. Datafeed file
        /// names and the league logo are read but never written here. The clock entry saves
        /// ClockCountUpWanted, not ClockCountUp.
        /// </summary>
        public static void WritePreferences()
        {
            IniFile inf = new IniFile(Globals.LeaguePath + Globals.SettingsFile);

            inf.WriteValue("Output", "AnimateOff", AnimateOff);
            inf.WriteValue("Output", "AutoStartClockOnScoreBugOn", AutoStartClockOnScoreBugOn);

            inf.WriteValue("Clock", "CountUp", ClockCountUpWanted);

            inf.WriteValue("Hockey", "Visitor Team", VTeam);
            inf.WriteValue("Hockey", "Home Team", HTeam);


            inf.WriteValue("BigScore", "Title", BigScoreTitle);
            inf.WriteValue("Power Play", "AutoShowStats", PPAutoShowStats);
        }
    }    

    /// <summary>
    /// Stateless helpers. Most of them read Globals, such as Teams, TeamControllers and the folder
    /// paths, so those must be loaded before the helpers give useful results.
    /// </summary>
    public class Utils
    {

        public static string SystemDataFolder()
        {
            // Adds a trailing backslash so callers such as ReadInitPreferences can append a file
            // name directly.
            return Utilities.BaseCommonAppPath() + "\\";
        }

        /// <summary>
        /// Turns a countdown reading into elapsed time in a 20-minute period. Example "12:30":
        /// 20-12 = 8, and since seconds are above zero the minutes drop to 7 and the seconds become
        /// 60-30 = 30, giving "7:30". A bare seconds value such as "90" is split into 1 min 30 s
        /// first and gives "18:30". Negative minutes are clamped, so "25:00" gives "0:00". Text
        /// that fails to parse counts as zero.
        /// </summary>
        public static string GetCountUpClockTime(string strClock)
        {
            // The clock is probably set for 20:0
            // We need to set it "backwards" to 0:00
            string[] strsClock = strClock.Split(':');
            int nMin = 0;
            int nSec = 0;
            if (strsClock.Length > 1)
            {
                Int32.TryParse(strsClock[0].Trim(), out nMin);
                Int32.TryParse(strsClock[1].Trim(), out nSec);
            }
            else
            {
                Int32.TryParse(strClock, out nSec);
                // Exactly 60 is not split. "60" keeps nMin 0 and nSec 60, and the steps below
                // still give "19:00".
                if (nSec > 60)
                {
                    nMin = nSec / 60;
                    nSec = nSec % 60;
                }
            }

            nMin = 20 - nMin;
            if (nSec > 0)
            {
                nMin--;
                nSec = 60 - nSec;
            }
            if (nMin < 0)
            {
                nMin = 0;
            }

            strClock = nMin.ToString() + ":" + nSec.ToString("00");

            return strClock;
        }

        /// <summary>
        /// Returns a typed default for filling empty data cells: 0, 0.0f, 0.0, "" or false. Any
        /// other type returns null. Each pair of tests compares the same type, since
        /// Type.GetType("System.Int32") and typeof(int) are the same Type.
        /// </summary>
        public static object GetDataColumnEmptyValue(Type eType)
        {
            object objEmptyValue = null;

            if (eType == System.Type.GetType("System.Int32") || eType == typeof(int))
            {
                objEmptyValue = 0;
            }
            else if (eType == System.Type.GetType("System.Single") || eType == typeof(Single))
            {
                objEmptyValue = 0.0f;
            }
            else if (eType == System.Type.GetType("System.Double") || eType == typeof(double))
            {
                objEmptyValue = 0.0;
            }
            else if (eType == typeof(System.String) || eType == typeof(string))
            {
                objEmptyValue = "";
            }
            else if (eType == typeof(System.Boolean) || eType == typeof(bool))
            {
                objEmptyValue = false;
            }

            return objEmptyValue;
        }

        /// <summary>
        /// Clears the list first, so a missing file leaves it empty rather than stale. Each line is
        /// split on ';', and the first two fields, trimmed, become team and controller. Lines
        /// without a ';' are skipped, and extra fields are ignored.
        /// </summary>
        public static void ReadControllers(string strControllersFile, List<ControllerInfo> lstControllers )
        {
            lstControllers.Clear();
            
            if (!File.Exists(strControllersFile))
            {
                return;
            }

            StreamReader srdr = new StreamReader(strControllersFile );
            while (!srdr.EndOfStream)
            {
                string strLine = srdr.ReadLine();
                string[] strs = strLine.Split(';');
                if (strs.Length > 1)
                {
                    lstControllers.Add( new ControllerInfo(strs[0].Trim(), strs[1].Trim()));
                }
            }

            srdr.Close();
        }

        /// <summary>
        /// Overwrites the file, not appends, writing one "team;controller" line per entry. That is
        /// the format ReadControllers parses back.
        /// </summary>
        public static void SaveControllers(string strControllersFile, List<ControllerInfo> lstControllers)
        {
            StreamWriter swtr = new StreamWriter(strControllersFile, false);
            for (int i = 0; i < lstControllers.Count; i++)
            {
                swtr.WriteLine(lstControllers[i].Team + ";" + lstControllers[i].Controller);
            }
            swtr.Flush();
            swtr.Close();
        }

        public static string GetTeamController(string longname)
        {
            return Utils.GetTeamController(longname, Globals.TeamControllers);
        }

        /// <summary>
        /// Linear search with an exact, case-sensitive match on team name. The first match is
        /// returned, and String.Empty when there is none.
        /// </summary>
        public static string GetTeamController(string longname, List<ControllerInfo> lstControllers)
        {
            for (int i = 0; i < lstControllers.Count; i++)
            {
                if (lstControllers[i].Team == longname)
                {
                    return lstControllers[i].Controller;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Maps a long team name to its code by exact match in Globals.Teams. Returns String.Empty
        /// when nothing matches.
        /// </summary>
        public static string GetShortTeamName(string strFullTeamName)
        {
            for (int i = 0; i < Globals.Teams.Count; i++)
            {
                if (strFullTeamName == Globals.Teams[i].longName)
                {
                    return Globals.Teams[i].code;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the text after the last space, so "New York Rangers" gives "Rangers". A name
        /// with no space comes back whole, and so does one whose only space is at the start, since
        /// the test needs i &gt; 0. A trailing space gives an empty string.
        /// </summary>
        public static string GetTeamBaseName(string strFullTeamName)
        {
            int i = strFullTeamName.LastIndexOf(' ');
            if (i > 0)
            {
                return strFullTeamName.Substring(i + 1);
            }
            return strFullTeamName;
        }

        public static string GetTeamFullNameFromCode(string strTeamCode)
        {
            for (int i = 0; i < Globals.Teams.Count; i++)
            {
                // String.Compare without options is case-sensitive and culture-aware. A code
                // differing only in case does not match, and String.Empty is returned.
                if (String.Compare(strTeamCode, Globals.Teams[i].code) == 0)
                {
                    return Globals.Teams[i].longName;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns null when no team matches, so callers must check before using the result.
        /// </summary>
        public static TeamInfo GetTeamDataFor(string strFullTeamName)
        {
            for (int i = 0; i < Globals.Teams.Count; i++)
            {
                if (strFullTeamName == Globals.Teams[i].longName)
                {
                    return Globals.Teams[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a proxy to the server's HockeyServer endpoint, or null after logging if setup
        /// throws. Connect only builds the proxy. Whether the server is reachable shows up on the
        /// first call made through it.
        /// </summary>
        public static IHockeyRemote GetRemoteObject()
        {
            IHockeyRemote ppr;
            try
            {
                // This must be done as a protocol, so that it can be called back
                HttpChannel hchl = new HttpChannel(0);
                ChannelServices.RegisterChannel(hchl, false);
                object obj = System.Runtime.Remoting.RemotingServices.Connect(typeof(IHockeyRemote), "http://" + Globals.IPaddress + ":" + Globals.Port.ToString() + "/HockeyServer");
                ppr = (IHockeyRemote)obj;
            }
            catch (Exception x)
            {
                ErrorLog.Log(x.Message);
                ppr = null;
            }

            return ppr;
        }

        /// <summary>
        /// Strips everything up to the last '/' or '\', whichever comes later. So "a/b\c.png" gives
        /// "c.png". An empty string, or one with no separator, is returned as is.
        /// </summary>
        public static string GetBaseFile(string strFile)
        {
            if (strFile.Length > 0)
            {
                int nFwd = strFile.LastIndexOf('/');
                int nBkwd = strFile.LastIndexOf('\\');
                if (nFwd >= 0 || nBkwd >= 0)
                {
                    int nLast = nFwd > nBkwd ? nFwd : nBkwd;
                    return strFile.Substring(nLast + 1);
                }
            }
            return strFile;
        }

        /// <summary>
        /// Returns file names only, with no path and no subfolders. Returns null, not an empty
        /// array, when the folder is missing or holds no files, so callers must test for null.
        /// </summary>
        public static string[] GetFileList(string strFolder)
        {
            DirectoryInfo dir = new DirectoryInfo(strFolder);
            if (dir.Exists)
            {
                FileInfo[] files = dir.GetFiles();
                if (files.Length > 0)
                {
                    string[] strFiles = new string[files.Length];
                    for (int f = 0; f < files.Length; f++)
                    {
                        strFiles[f] = files[f].Name;
                    }
                    return strFiles;
                }
            }
            return null;
        }

        /// <summary>
        /// The number and position are parsed too, but this wrapper discards them.
        /// </summary>
        public static string GetPlayerNameFromCombinedInfo(string strComboPlayerInfo)
        {
            string strPlayerName = String.Empty;
            string strUnused = String.Empty;
            string strNumber = String.Empty;
            GetPlayerInfoFromCombinedInfo(strComboPlayerInfo, ref strPlayerName, ref strNumber, ref strUnused);
            return strPlayerName;
        }

        /// <summary>
        /// Parses the label built by MakePlayerCombinedInfo. For "12 (D) - A. Player": the text
        /// before '(' gives number "12", the text between '(' and ')' gives "D", and the text after
        /// the first '-' gives "A. Player". With no '(' the number and position are cleared. With
        /// '(' but no ')' the position keeps whatever the caller passed in.
        /// </summary>
        public static void GetPlayerInfoFromCombinedInfo(string strComboPlayerInfo, ref string strPlayer, ref string strNum, ref string strPos)
        {
            if (strComboPlayerInfo.Length > 0)
            {
                int i = strComboPlayerInfo.IndexOf("(");
                if (i >= 0)
                {
                    // parse out the number and position
                    strNum = strComboPlayerInfo.Substring(0, i).Trim();
                    int j = strComboPlayerInfo.IndexOf(")", i + 1);
                    if (j >= 0)
                    {
                        i++;
                        strPos = strComboPlayerInfo.Substring(i, j - i).Trim();
                    }
                }
                else
                {
                    strNum = String.Empty;
                    strPos = String.Empty;
                }

                // Only the first '-' is used. A hyphen inside the number or position part would
                // cut the player name at the wrong place, while hyphens in the name itself
                // survive.
                i = strComboPlayerInfo.IndexOf("-");
                if (i >= 0)
                {
                    strPlayer = strComboPlayerInfo.Substring(i + 1).Trim();
                }
                else
                {
                    strPlayer = strComboPlayerInfo.Trim();
                }
            }
            else
            {
                strPlayer = String.Empty;
                strNum = String.Empty;
                strPos = String.Empty;
            }
        }
                
        public static string MakePlayerCombinedInfo(string strPlayer, string strNum, string strPos)
        {
            // An empty position is written as a space inside the parentheses. Parsing trims it
            // back to "", so the label round-trips.
            return strNum + " (" + (strPos.Length > 0 ? strPos : " ") + ") - " + strPlayer;
        }

        /// <summary>
        /// Gray doubles as the disabled marker that SetButtonState checks. Re-enabling sets the off
        /// colour but leaves the text untouched.
        /// </summary>
        public static void SetButtonAvailable(System.Windows.Forms.Button btnTake, bool bAvail)
        {
            if (bAvail == false)
            {
                btnTake.BackColor = System.Drawing.Color.Gray;
                btnTake.Enabled = false;
            }
            else
            {
                btnTake.Enabled = true;
                Utils.SetButtonStateColour(btnTake, false);
            }
        }

        /// <summary>
        /// Rewrites the last word of the label to show the next action, keeping any trailing "
        /// (...)" suffix. "Scorebug On (F5)" with bOn true becomes "Scorebug Off (F5)" in light
        /// coral. A label with no space keeps all its text and just gains " On" or " Off".
        /// </summary>
        public static void SetButtonState(System.Windows.Forms.Button btnTake, bool bOn)
        {
            if (btnTake.BackColor == System.Drawing.Color.Gray)
            {
                // Disabled
                return;
            }

            string strMore = String.Empty;
            string strText = btnTake.Text;
            int i = strText.LastIndexOf(" (");
            if (i >= 0)
            {
                strMore = strText.Substring(i);
                strText = strText.Substring(0, i);
            }

            i = strText.LastIndexOf(' ');
            if (i >= 0)
            {
                strText = strText.Substring(0, i);
            }

            if (bOn)
            {
                strText = strText + " Off";
                btnTake.BackColor = System.Drawing.Color.LightCoral;
            }
            else
            {
                strText = strText + " On";
                btnTake.BackColor = System.Drawing.Color.LightGreen;
            }
            if (!String.IsNullOrEmpty(strMore))
            {
                strText += strMore;
            }
            btnTake.Text = strText;
        }

        /// <summary>
        /// Colour only: light coral means on, light green means off. The text is left unchanged.
        /// </summary>
        public static void SetButtonStateColour(System.Windows.Forms.Button btnTake, bool bOn)
        {
            if (bOn)
            {
                btnTake.BackColor = System.Drawing.Color.LightCoral;
            }
            else
            {
                btnTake.BackColor = System.Drawing.Color.LightGreen;
            }
        }

        /// <summary>
        /// Rebuilds the list with an empty first entry, meaning no file, followed by the folder's
        /// files. With no file name given, it keeps the current selection by reading the combo text
        /// before clearing. A name not found in the list selects the blank entry.
        /// </summary>
        private static void fillLogosCombo(ComboBox cboLogoFiles, string strCurFile, string strLogoFolder)
        {
            if (strCurFile.Length < 1)
            {
                strCurFile = cboLogoFiles.Text;
            }
            cboLogoFiles.Items.Clear();
            // Sorting stays off so the blank entry remains at index 0. The check below treats
            // index 0 as no selection.
            cboLogoFiles.Sorted = false;

            cboLogoFiles.Items.Add(String.Empty);

            string[] strLogoFiles = Utils.GetFileList(strLogoFolder);
            if (strLogoFiles != null && strLogoFiles.Length > 0)
            {
                for (int f = 0; f < strLogoFiles.Length; f++)
                {
                    cboLogoFiles.Items.Add(strLogoFiles[f]);
                }
            }

            int n = 0;
            if (strCurFile.Length > 0)
            {
                int i = cboLogoFiles.Items.IndexOf(strCurFile);
                if (i > 0)
                {
                    n = i;
                }
            }

            cboLogoFiles.SelectedIndex = n;
        }

        public static void FillSponsorLogosCombo(ComboBox cboLogoFiles, string strCurFile)
        {
            fillLogosCombo(cboLogoFiles, strCurFile, Globals.SponsorsPath);
        }

        public static void FillLeagueLogosCombo(ComboBox cboLogoFiles, string strCurFile)
        {
            fillLogosCombo(cboLogoFiles, strCurFile, Globals.LogosPath);
        }

        /// <summary>
        /// A non-empty team folder is appended to HeadshotsPath, which already ends in a backslash.
        /// The folder is created if missing. If creation fails, the failure is logged and the combo
        /// still fills with just the blank entry, since GetFileList returns null.
        /// </summary>
        public static void FillLeagueHeadshotsCombo(ComboBox cboHeadshotFiles, string strCurFile, string strTeamFolder)
        {
            string strHeadshotFolder = Globals.HeadshotsPath;
            if (strTeamFolder.Length > 0)
            {
                strHeadshotFolder += strTeamFolder;
            }
            DirectoryInfo dir = new DirectoryInfo(strHeadshotFolder);
            if (!dir.Exists)
            {
                try
                {
                    dir.Create();
                }
                catch (Exception x)
                {
                    ErrorLog.Log( ErrorLogType.Error, "Failed to create Headshot folder '" + strTeamFolder + "'. Reason: " + x.Message);
                }
            }

            fillLogosCombo(cboHeadshotFiles, strCurFile, strHeadshotFolder);
        }
        
    }

    /// <summary>
    /// One team-to-controller pair. It matches one line of the controllers file.
    /// </summary>
    public class ControllerInfo
    {
        public string Team = String.Empty;
        public string Controller = String.Empty;

        public ControllerInfo(string strTeam, string strController)
        {
            Team = strTeam;
            Controller = strController;
        }
    }

    /// <summary>
    /// One team as the lookups in Utils use it. longName and code are the keys searched. All fields
    /// are set by the constructor and can be changed later.
    /// </summary>
    public class TeamInfo
    {
        private string m_longName;
        private string m_code;
        private string m_city;
        private string m_name;
        private string m_controller;

        public TeamInfo(string longname, string code, string name, string city, string controller)
        {
            m_longName = longname;
            m_code = code;
            m_name = name;
            m_city = city;
            m_controller = controller;
        }

        public string longName
        {
            get { return m_longName; }
            set { m_longName = value; }
        }
        public string code
        {
            get { return m_code; }
            set { m_code = value; }
        }
        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string city
        {
            get { return m_city; }
            set { m_city = value; }
        }
        public string controller
        {
            get { return m_controller; }
            set { m_controller = value; }
        }
    }
}

namespace HockeyScorebugClient
{
    /// <summary>
    /// Describes one stats column: its database name, OLE DB type and size, display title and
    /// description, position, and its datafeed field and XML tag. Only the datafeed index, datafeed
    /// name and XML tag can change after construction.
    /// </summary>
    public class DbColumnInfo
    {
        System.Data.OleDb.OleDbType m_eDbType;
        int m_nDbSize;
        int m_nDatafeedIndex;
        string m_strDbName;
        string m_strDatafeedName;
        int m_nIndex;
        string m_strDesc;
        string m_strXmlTag;
        string m_strTitle;

        public DbColumnInfo(string strDbName, string strDatafeedName, string strTitle, int nIndex, string strDescription,
            System.Data.OleDb.OleDbType eDbType, int nDbSize, string strXmlTag)
        {
            m_strDbName = strDbName;
            m_strDatafeedName = strDatafeedName;
            m_strTitle = strTitle;
            m_nIndex = nIndex;
            m_strDesc = strDescription;
            m_eDbType = eDbType;
            m_nDbSize = nDbSize;
            // Starts at -1 for every column, whatever the arguments. A real index is only present
            // after something sets DatafeedIndex, so readers should treat a negative value as
            // unset.
            m_nDatafeedIndex = -1;
            m_strXmlTag = strXmlTag;
        }

        public string DbName { get { return m_strDbName; } }
        public int Index { get { return m_nIndex; } }
        public string Description { get { return m_strDesc; } }
        public string Title { get { return m_strTitle; } }
        public System.Data.OleDb.OleDbType DbType { get { return m_eDbType; } }
        public int DbSize { get { return m_nDbSize; } }
        public int DatafeedIndex {
            get { return m_nDatafeedIndex; }
            set { m_nDatafeedIndex = value; } 
        }
        public string DatafeedName {
            get { return m_strDatafeedName; }
            set { m_strDatafeedName = value; }
        }

        public string XmlTag {
            get { return m_strXmlTag; }
            set { m_strXmlTag = value; } 
        }
    }

}
