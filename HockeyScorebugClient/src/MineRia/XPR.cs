/*
 * Holds broadcast scorebug state in memory behind the HockeyRemote.IHockeyRemote contract. Most
 * On/Off graphic calls are empty, and a few only flip a visibility flag. Per-period goals, shots
 * and power-play counts live in 2-by-20 arrays. Row 0 is the visitor, row 1 the home team, and the
 * column is the period number minus one, clamped to the last column. The periodNum setter
 * therefore chooses which column the vscore, hscore, shots and power-play setters write to, so
 * callers must set the period before writing that period's numbers. Shootout attempts are kept in
 * a list keyed by shot number and team, and CalcPenClock turns the four penalty times into a
 * manpower situation and a countdown string.
 */
using System.Collections;
using System.Collections.Generic;

namespace MineRia
{
    /// <summary>
    /// Every IHockeyRemote call lands on the fields below; nothing is sent anywhere, so reading a
    /// property back gives exactly the state the last calls left.
    /// </summary>
    public class XPR : HockeyRemote.IHockeyRemote
    {
        public XPR()
        {
        }

        #region -- Class Members --

        /// <summary>
        /// One shootout attempt. ShotNum and IsHomeTeam together form the key that
        /// AddShootoutResult, GetShootoutResult and RemoveShootoutResult search on, and Scored and
        /// Stopped are overwritten in place when the same key is added again.
        /// </summary>
        private class ShootOutResult
        {
            public int ShotNum;
            public bool IsHomeTeam;
            public bool Scored;
            public bool Stopped;

            public ShootOutResult(int nShotNum, bool bIsHomeTeam, bool bScored, bool bStopped)
            {
                ShotNum = nShotNum;
                IsHomeTeam = bIsHomeTeam;
                Scored = bScored;
                Stopped = bStopped;
            }
        };

        /// <summary>
        /// Skater counts produced by CalcPenClock, with the larger side first, so MA_5on4 alone
        /// does not say which team has the extra skater; the ppForHome output carries that.
        /// </summary>
        enum ManAdvantage
        {
            MA_5on5 = 0,
            MA_5on4 = 1,
            MA_5on3 = 2,
            MA_4on4 = 3,
            MA_4on3 = 4,
            MA_3on3 = 5
        }

        /// <summary>
        /// Shot-number group of three, recomputed as ((shot - 1) / 3) + 1 after each add or remove,
        /// so shots 1 to 3 give 1 and shots 4 to 6 give 2.
        /// </summary>
        int m_nSOShotNumGrp;
        /// <summary>
        /// Default of 5, changed only through ShootoutShotsPerRound; the grouping above uses a
        /// fixed three and does not read it.
        /// </summary>
        int m_nSOShotsPerRound = 5;

        /// <summary>
        /// Unordered list of attempts; lookups are linear scans, and at most one entry exists per
        /// shot number and team because AddShootoutResult updates instead of appending when the key
        /// is already present.
        /// </summary>
        private List<ShootOutResult> m_lstShootOuts =
            new List<ShootOutResult>();

        private bool m_bShootOutOn;

        #endregion -- Shootout Members --

        #region -- Titles Members --

        private string m_strOpeningTitleSponsorFile = string.Empty;
        private string m_strOfficialsSponsorFile = string.Empty;
        private string m_strPlayerSponsorFile = string.Empty;
        private string m_strPenaltyKillingSponsorFile = string.Empty;

        private bool m_bOpeningTitleShowSponsor = false;
        private bool m_bOfficialsShowSponsor = false;
        private bool m_bPlayerShowSponsor = false;
        private bool m_bPenaltyKillingShowSponsor = false;

        #endregion -- Titles Members --

        #region -- Stats Members --

        /// <summary>
        /// Power-play attempts and successes by [team, period column]; with 20 columns, period 20
        /// and every later period share column 19.
        /// </summary>
        private int[,] m_arrPPCount = new int[2, 20];
        private int[,] m_arrPPSuccess = new int[2, 20];
        private bool m_bHGoalieOut = false;
        private bool m_bVGoalieOut = false;
        private bool m_bHDelayedPenalty = false;
        private bool m_bVDelayedPenalty = false;
        private string m_strPowerPlaySponsorFile = string.Empty;
        private bool m_bPowerPlayShowSponsor = false;

        /// <summary>
        /// Shots and goals by [team, period column] with the same layout and clamping as the
        /// power-play arrays; periodNum clears column 19 of the shot array once the period passes
        /// 20.
        /// </summary>
        private int[,] m_arrShotsOnGoals = new int[2, 20];
        private int[,] m_arrGoals = new int[2, 20];
        private string m_strPeriodStatsSponsorFile = string.Empty;
        private string m_strGoalsSummarySponsorFile = string.Empty;
        private bool m_bPeriodStatsShowSponsor = false;
        private bool m_bGoalsSummaryShowSponsor = false;

        #endregion -- Stats Members --

        #region -- Graphic Members --

        /// <summary>
        /// Starts true, unlike the other flags, which start false.
        /// </summary>
        private bool m_animateOff = true;
        private string m_league = string.Empty;
        private string m_leaguePath = string.Empty;

        private string m_arena = string.Empty;
        private string m_location = string.Empty;

        private bool m_bLineupsOn = false;
        private bool m_bScratchesOn = false;
        private bool m_bGoalies2HeadOn = false;
        private bool m_bGoalies2HeadUseHeadshots = false;
        private string m_strLineupsSponsorFile = string.Empty;
        private bool m_bLineupsShowSponsor = false;

        private string m_strCreditsSponsorFile = string.Empty;
        private string m_strThreeStarsSponsorFile = string.Empty;
        private string m_strUpcomingGamesSponsorFile = string.Empty;
        private bool m_bCreditsShowSponsor = false;
        private bool m_bThreeStarsShowSponsor = false;
        private bool m_bUpcomingGamesShowSponsor = false;

        private bool m_bContestOn = false;

        private string m_strFullPageListSponsorFile = string.Empty;
        private string m_strScoreboardSponsorFile = string.Empty;
        private bool m_bFullPageListShowSponsor = false;
        private bool m_bScoreboardShowSponsor = false;

        private bool m_bOpened = false;

        private string m_vteam = string.Empty;
        private string m_vteamFull = string.Empty;
        private string m_vteamCity = string.Empty;
        private string m_vteamName = string.Empty;
        private string m_hteam = string.Empty;
        private string m_hteamFull = string.Empty;
        private string m_hteamCity = string.Empty;
        private string m_hteamName = string.Empty;

        private bool m_bClockCountUp = false;

        private bool m_bGoalShowScoredVisitor = false;
        private bool m_bGoalShowScoredHome = false;

        private int m_vscore = 0;
        private int m_hscore = 0;

        private string m_clock = string.Empty;
        /// <summary>
        /// The label and the number start in step as "1st" and 1, but after construction only the
        /// periodNum setter rebuilds the label, and the label has no setter of its own.
        /// </summary>
        private string m_period = "1st";
        private int m_periodNum = 1;
        private string m_periodType = string.Empty;
        private string m_msg = string.Empty;
        private string m_sponsor = string.Empty;

        /// <summary>
        /// Remaining penalty times for each team's two slots. CalcPenClock formats them as minutes
        /// and seconds, so they are treated as seconds, and zero means the slot is empty.
        /// </summary>
        private int m_vPen1 = 0;
        private int m_vPen2 = 0;
        private int m_hPen1 = 0;
        private int m_hPen2 = 0;
        private string m_vPen1Player = string.Empty;
        private string m_vPen2Player = string.Empty;
        private string m_hPen1Player = string.Empty;
        private string m_hPen2Player = string.Empty;
        private string m_strBigScoreSponsorFile = string.Empty;
        private string m_strShotsOnGoalSponsorFile = string.Empty;

        private string m_strLeagueLogoFile = string.Empty;

        private bool m_playoffs = false;

        private bool m_bScoreBugOn = false;
        private bool m_bBigScoreBugOn = false;

        private bool m_bSBPowerPlayOn = false;
        private bool m_bSBPowerPlayAutoShowSponsor = false;
        private bool m_bSBPowerPlayAutoShowStats = false;
        private bool m_bSBPowerPlayShowSponsor = false;
        private bool m_bSBPowerPlayUseSponsor = false;
        private string m_strSBPowerPlaySponsorFile = string.Empty;
        private bool m_bBigScoreShowSponsor = false;
        private bool m_bBigScoreShowTeam = false;
        private bool m_bShotsOnGoalShowSponsor = false;

        #endregion -- Graphic Members --

        #region -- IHockeyRemote Group --

        /// <summary>
        /// Ignores the version, client ID and error message, always succeeds, and resets the clock
        /// text to "20:00" even when count-up mode was set earlier, so clockCountUp must be set
        /// after Open to get "0:00".
        /// </summary>
        public bool Open(int nVersion, string strClientID, ref string strErrMsg)
        {
            m_clock = "20:00";
            m_bOpened = true;
            return true;
        }

        /// <summary>
        /// Only clears the opened flag; scores, stats and shootout results remain for the next
        /// Open.
        /// </summary>
        public bool Close(string strClientID)
        {
            m_bOpened = false;
            return true;
        }

        public bool IsOpened(string strClientID)
        {
            return m_bOpened;
        }

        public void ClearGoal()
        {
        }

        public bool IsScorebarInfoOn()
        {
            return false;
        }

        public bool IsScorebarPPOn()
        {
            return false;
        }

        public bool IsScorebarShootOutOn()
        {
            return m_bShootOutOn;
        }

        /// <summary>
        /// Reports the shootout flag alone, because the power-play half of the scorebar is always
        /// reported as off by IsScorebarPPOn.
        /// </summary>
        public bool IsScorebarPPorShootOutOn()
        {
            return m_bShootOutOn;
        }

        #region -- Score Bug --

        public void BugOn(bool bWait)
        {
            m_bScoreBugOn = true;
        }

        public void BugOff()
        {
            m_bScoreBugOn = false;
        }

        public void Refresh(bool bWait)
        {
        }

        /// <summary>
        /// The big score and the normal bug are kept mutually exclusive by clearing the bug flag
        /// here; BigScoreOff does not turn the bug back on, so callers must call BugOn again.
        /// </summary>
        public void BigScoreOn(string strTitle, bool bWait)
        {
            if (m_bScoreBugOn)
            {
                m_bScoreBugOn = false;
            }

            m_bBigScoreBugOn = true;
        }

        public void BigScoreOff()
        {
            m_bBigScoreBugOn = false;
        }

        public void BigScoreRefresh(bool bWait)
        {
        }

        #endregion -- Score Bug --

        #region -- Shootout --

        public void ShootoutOn(bool bWait)
        {
            m_bShootOutOn = true;
        }

        public void ShootoutOff()
        {
            m_bShootOutOn = false;
        }

        public void ShootoutRefresh(bool bWait)
        {
        }

        /// <summary>
        /// Inserts or updates the attempt for this shot and team, then moves the shot group to this
        /// shot's group even if a later shot was already recorded.
        /// </summary>
        public void AddShootoutResult(int nShotNum, bool bIsHomeTeam, bool bScored, bool bStopped)
        {
            // Shot numbers start at 1; zero or negative numbers are ignored without touching the
            // list or the group.
            if (nShotNum < 1) return;

            ShootOutResult soResult = null;

            // Linear search for an existing attempt with the same shot number and side; the other
            // team's attempt at the same number is a separate entry.
            for (int nIndex = 0; nIndex < m_lstShootOuts.Count; nIndex++)
            {
                ShootOutResult tempResult = m_lstShootOuts[nIndex];

                if ((tempResult.ShotNum == nShotNum) && (tempResult.IsHomeTeam == bIsHomeTeam))
                {
                    soResult = tempResult;
                    break;
                }
            }

            // Not found, so a new entry is appended; when found, only the outcome flags change and
            // the list order stays the same.
            if (soResult == null)
            {
                soResult = new ShootOutResult(
                    nShotNum, bIsHomeTeam, bScored, bStopped);

                m_lstShootOuts.Add(soResult);
            }
            else
            {
                soResult.Scored = bScored;
                soResult.Stopped = bStopped;
            }

            // Example: shot 7 gives ((7 - 1) / 3) + 1 = 3 with integer division.
            m_nSOShotNumGrp = ((nShotNum - 1) / 3) + 1;
        }

        /// <summary>
        /// Returns 1 for a goal, -1 for a save and 0 when the attempt is missing, the number is
        /// below 1, or neither flag is set.
        /// </summary>
        public int GetShootoutResult(int nShotNum, bool bIsHomeTeam)
        {
            if (nShotNum < 1) return 0;

            for (int nIndex = 0; nIndex < m_lstShootOuts.Count; nIndex++)
            {
                ShootOutResult soResult = m_lstShootOuts[nIndex];

                if ((soResult.ShotNum == nShotNum) && (soResult.IsHomeTeam == bIsHomeTeam))
                {
                    // Scored is tested first, so an attempt marked both scored and stopped reads
                    // as a goal.
                    if (soResult.Scored) return 1;
                    if (soResult.Stopped) return -1;
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Deletes both teams' attempts for this shot number and then recomputes the shot group
        /// from the highest shot still recorded.
        /// </summary>
        public void RemoveShootoutResult(int nShotNum)
        {
            if (nShotNum < 1) return;

            bool bResultsRemoved = false;
            bool bResultRemoved;
            // The scan restarts from index 0 after each RemoveAt, because removing shifts later
            // items down, and it keeps repeating until a full pass finds no match; this handles
            // the home and visitor entries that share the number.
            do
            {
                bResultRemoved = false;

                for (int nIndex = 0; nIndex < m_lstShootOuts.Count; nIndex++)
                {
                    ShootOutResult soResult = m_lstShootOuts[nIndex];

                    if (soResult.ShotNum == nShotNum)
                    {
                        m_lstShootOuts.RemoveAt(nIndex);
                        bResultsRemoved = true;
                        bResultRemoved = true;
                        break;
                    }
                }

            } while (bResultRemoved);

            // The group is left unchanged when nothing matched, so removing an unknown shot has no
            // side effects.
            if (bResultsRemoved)
            {
                // Starting at 1 means an empty list after removal gives group ((1 - 1) / 3) + 1 =
                // 1. Example: remaining shots 2 and 5 give a maximum of 5 and a group of 2.
                int nMaxShotNum = 1;

                for (int nIndex = 0; nIndex < m_lstShootOuts.Count; nIndex++)
                {
                    ShootOutResult soResult = m_lstShootOuts[nIndex];

                    if (soResult.ShotNum > nMaxShotNum)
                    {
                        nMaxShotNum = soResult.ShotNum;
                    }
                }

                m_nSOShotNumGrp = ((nMaxShotNum - 1) / 3) + 1;
            }
        }

        /// <summary>
        /// Empties the attempts but does not reset the shot group or the per-round count.
        /// </summary>
        public void ClearShootoutResults()
        {
            if (m_lstShootOuts.Count > 0)
            {
                m_lstShootOuts.Clear();
            }
        }

        public bool HasShootoutResults()
        {
            return m_lstShootOuts.Count > 0;
        }

        /// <summary>
        /// Stored and returned without range checks; no method here reads it.
        /// </summary>
        public int ShootoutShotsPerRound
        {
            get { return m_nSOShotsPerRound; }
            set { m_nSOShotsPerRound = value; }
        }

        #endregion -- Shootout --

        #region -- Titles --

        /// <summary>
        /// This title call and most of the other title and graphic On/Off calls below have empty
        /// bodies, so they neither record their arguments nor change any state.
        /// </summary>
        public void OpeningTitleOn(string strTitle, string strVRecord, string strHRecord, bool bWait)
        {
        }

        public void OpeningTitleOff()
        {
        }

        /// <summary>
        /// The sponsor file and show-sponsor pairs for each graphic are plain stored values; no On
        /// call here reads them.
        /// </summary>
        public string OpeningTitleSponsorFile
        {
            get { return m_strOpeningTitleSponsorFile; }
            set { m_strOpeningTitleSponsorFile = value; }
        }

        public bool OpeningTitleShowSponsor
        {
            get { return m_bOpeningTitleShowSponsor; }
            set { m_bOpeningTitleShowSponsor = value; }
        }

        public void LocatorOn(bool bWait)
        {
        }

        public void LocatorOff()
        {
        }

        public void SlateOn(string strTitle, string strBroadcaster, string strDate,
            string strTime, string strTruck, string strProducer, bool bWait)
        {
        }

        public void SlateOff()
        {
        }

        public void TeamLogosOn(int nSceneType, bool bWait)
        {
        }

        public void TeamLogosOff()
        {
        }

        public void ComingUpsOn(string strTitle, bool bWait)
        {
        }

        public void ComingUpsOff()
        {
        }

        public void OfficialsOn(string strTitle, ArrayList alsOfficials, bool bWait)
        {
        }

        public void OfficialsOff()
        {
        }

        public string OfficialsSponsorFile
        {
            get { return m_strOfficialsSponsorFile; }
            set { m_strOfficialsSponsorFile = value; }
        }

        public bool OfficialsShowSponsor
        {
            get { return m_bOfficialsShowSponsor; }
            set { m_bOfficialsShowSponsor = value; }
        }

        public void PlayerOn(string strPlayer, string strTeam, string strNum,
            string strPos, ArrayList alsStats, bool bWait)
        {
        }

        public void PlayerOff()
        {
        }

        public void PlayerSBOn(string strPlayer, string strTeam, string strNum,
            string strPos, ArrayList alsStats, bool bWait)
        {
        }

        public void PlayerSBOff()
        {
        }

        public string PlayerSponsorFile
        {
            get { return m_strPlayerSponsorFile; }
            set { m_strPlayerSponsorFile = value; }
        }

        public bool PlayerShowSponsor
        {
            get { return m_bPlayerShowSponsor; }
            set { m_bPlayerShowSponsor = value; }
        }

        public void HeroOn(string strTeamCode, string strTitle, string strSubTitle,
            ArrayList alsHeroes, bool bWait)
        {
        }

        public void HeroOff()
        {
        }

        public void PenaltyKillingOn(string strTitle, string strTeam,
            string strStatTitle1, string strStat1, string strStatTitle2, string strStat2, bool bWait)
        {
        }

        public void PenaltyKillingOff()
        {
        }

        public string PenaltyKillingSponsorFile
        {
            get { return m_strPenaltyKillingSponsorFile; }
            set { m_strPenaltyKillingSponsorFile = value; }
        }

        public bool PenaltyKillingShowSponsor
        {
            get { return m_bPenaltyKillingShowSponsor; }
            set { m_bPenaltyKillingShowSponsor = value; }
        }

        public void PowerPlayOn(string strTeam, string strPct,
            string strRank, string strSuccess, string strAttempts, bool bWait)
        {
        }

        public void PowerPlayOff()
        {
        }

        public string PowerPlaySponsorFile
        {
            get { return m_strPowerPlaySponsorFile; }
            set { m_strPowerPlaySponsorFile = value; }
        }

        public bool PowerPlayShowSponsor
        {
            get { return m_bPowerPlayShowSponsor; }
            set { m_bPowerPlayShowSponsor = value; }
        }

        public void NamePlateOn(string strFirstName, string strLastName, bool bWait)
        {
        }

        public void NamesOn(string strName1, string strName2, string strName3, bool bWait)
        {
        }

        public void NamesOff()
        {
        }

        public void GoalsSummaryOn(string strTitle, int nVGoals, int nHGoals,
            ArrayList alsGoals, ArrayList alsVisitorStats, ArrayList alsHomeStats, bool bWait)
        {
        }

        public void GoalsSummaryOff()
        {
        }

        public void PeriodStatsOn(string strTitle, string strVTeamCode,
            string strVTeamName, string strHTeamCode, string strHTeamName, ArrayList alsStats, bool bWait)
        {
        }

        public void PeriodStatsOff()
        {
        }

        public string PeriodStatsSponsorFile
        {
            get { return m_strPeriodStatsSponsorFile; }
            set { m_strPeriodStatsSponsorFile = value; }
        }

        public bool PeriodStatsShowSponsor
        {
            get { return m_bPeriodStatsShowSponsor; }
            set { m_bPeriodStatsShowSponsor = value; }
        }

        public string GoalsSummarySponsorFile
        {
            get { return m_strGoalsSummarySponsorFile; }
            set { m_strGoalsSummarySponsorFile = value; }
        }

        public bool GoalsSummaryShowSponsor
        {
            get { return m_bGoalsSummaryShowSponsor; }
            set { m_bGoalsSummaryShowSponsor = value; }
        }

        /// <summary>
        /// Only the visibility flag is recorded; the team code, lineup type and player strings are
        /// dropped.
        /// </summary>
        public void LineupsOn(string strTeamCode, string strLineupType, string strP1,
            string strP2, string strP3, bool bWait)
        {
            m_bLineupsOn = true;
        }

        public void LineupsOff()
        {
            m_bLineupsOn = false;
        }

        public string LineupsSponsorFile
        {
            get { return m_strLineupsSponsorFile; }
            set { m_strLineupsSponsorFile = value; }
        }

        public bool LineupsShowSponsor
        {
            get { return m_bLineupsShowSponsor; }
            set { m_bLineupsShowSponsor = value; }
        }

        /// <summary>
        /// Only the visibility flag is recorded; the stats type and both lists are dropped.
        /// </summary>
        public void Goalies2HeadOn(string strStatsType, ArrayList alsVisitor, ArrayList alsHome, bool bWait)
        {
            m_bGoalies2HeadOn = true;
        }

        public void Goalies2HeadOff()
        {
            m_bGoalies2HeadOn = false;
        }

        public void Coach2HeadOn(ArrayList alsVisitor, ArrayList alsHome, bool bWait)
        {
        }

        public void Coach2HeadOff()
        {
        }

        public void CoachOn(string strTeamCode, string strCoach, string strInfo, bool bWait)
        {
        }

        public void CoachOff()
        {
        }

        public bool Goalies2HeadUseHeadshots
        {
            set { m_bGoalies2HeadUseHeadshots = value; }
            get { return m_bGoalies2HeadUseHeadshots; }
        }

        /// <summary>
        /// Only the visibility flag is recorded; the city and the scratches list are dropped.
        /// </summary>
        public void ScratchesOn(string strTeamCity, ArrayList alsScratches, bool bWait)
        {
            m_bScratchesOn = true;
        }

        public void ScratchesOff()
        {
            m_bScratchesOn = false;
        }

        public void CreditsOn(string strTitle, string strCredit1, string strCredit2,
            string strCredit3, bool bWait)
        {
        }

        public void CreditsOff()
        {
        }

        public string CreditsSponsorFile
        {
            get { return m_strCreditsSponsorFile; }
            set { m_strCreditsSponsorFile = value; }
        }

        public bool CreditsShowSponsor
        {
            get { return m_bCreditsShowSponsor; }
            set { m_bCreditsShowSponsor = value; }
        }

        public void CopyrightOn(string strCopyright, bool bWait)
        {
        }

        public void CopyrightOff()
        {
        }

        public void ThreeStarsOn(string strTitle, string strSubTitle,
            string strTeam1, string strStar1, string strTeam2, string strStar2,
            string strTeam3, string strStar3, bool bWait)
        {
        }

        public void ThreeStarsOff()
        {
        }

        public string ThreeStarsSponsorFile
        {
            get { return m_strThreeStarsSponsorFile; }
            set { m_strThreeStarsSponsorFile = value; }
        }

        public bool ThreeStarsShowSponsor
        {
            get { return m_bThreeStarsShowSponsor; }
            set { m_bThreeStarsShowSponsor = value; }
        }

        public void UpcomingGamesOn(ArrayList alsGame, bool bWait)
        {
        }

        public void UpcomingGamesOff()
        {
        }

        public string UpcomingGamesSponsorFile
        {
            get { return m_strUpcomingGamesSponsorFile; }
            set { m_strUpcomingGamesSponsorFile = value; }
        }

        public bool UpcomingGamesShowSponsor
        {
            get { return m_bUpcomingGamesShowSponsor; }
            set { m_bUpcomingGamesShowSponsor = value; }
        }

        public void ContestsOn(string strType, ArrayList alsTopTexts, ArrayList alsBotTexts, bool bWait)
        {
        }

        public void ContestsOff()
        {
        }

        public void PromosOn(string strType, bool bWait)
        {
        }

        public void PromosOff()
        {
        }

        public void FullPageListOn(string strType, string strTitle, string strSubTitle,
            ArrayList alsInfo, bool bWait)
        {
        }

        public void FullPageListOff()
        {
        }

        public string FullPageListSponsorFile
        {
            get { return m_strFullPageListSponsorFile; }
            set { m_strFullPageListSponsorFile = value; }
        }

        public bool FullPageListShowSponsor
        {
            get { return m_bFullPageListShowSponsor; }
            set { m_bFullPageListShowSponsor = value; }
        }

        public void SBInfoOn(ArrayList alsInfo, bool bWait)
        {
        }

        public void SBInfoOff()
        {
        }

        public void ScoreboardOn(string strTitle, string strTitle2, string strTitle3,
            string strVTeam, string strVCode, string strHTeam, string strHCode,
            string strVScore, string strHScore, ArrayList alsVPlayerInfos,
            ArrayList alsHPlayerInfos, bool bWait)
        {
        }

        public void ScoreboardOff()
        {
        }

        public string ScoreboardSponsorFile
        {
            get { return m_strScoreboardSponsorFile; }
            set { m_strScoreboardSponsorFile = value; }
        }

        public bool ScoreboardShowSponsor
        {
            get { return m_bScoreboardShowSponsor; }
            set { m_bScoreboardShowSponsor = value; }
        }

        #endregion -- Titles --

        #endregion -- IHockeyRemote Group --

        #region -- Public Interfaces --

        /// <summary>
        /// Empty, so scores, stats, flags and shootout results all remain after it is called.
        /// </summary>
        public void ClearAll()
        {
        }

        public string arena
        {
            set { m_arena = value; }
            get { return m_arena; }
        }

        public string location
        {
            set { m_location = value; }
            get { return m_location; }
        }

        public string vteam
        {
            set { m_vteam = value; }
            get { return m_vteam; }
        }

        public string vteamFull
        {
            set { m_vteamFull = value; }
            get { return m_vteamFull; }
        }

        public string vteamCity
        {
            set { m_vteamCity = value; }
            get { return m_vteamCity; }
        }

        public string vteamName
        {
            set { m_vteamName = value; }
            get { return m_vteamName; }
        }

        public string hteam
        {
            set { m_hteam = value; }
            get { return m_hteam; }
        }

        public string hteamFull
        {
            set { m_hteamFull = value; }
            get { return m_hteamFull; }
        }

        public string hteamCity
        {
            set { m_hteamCity = value; }
            get { return m_hteamCity; }
        }

        public string hteamName
        {
            set { m_hteamName = value; }
            get { return m_hteamName; }
        }

        /// <summary>
        /// Switching the mode always resets the clock text to the start value for that mode, "0:00"
        /// for counting up and "20:00" for counting down, and discards any running time.
        /// </summary>
        public bool clockCountUp
        {
            get { return m_bClockCountUp; }
            set
            {
                m_bClockCountUp = value;
                m_clock = m_bClockCountUp ? "0:00" : "20:00";
            }
        }

        public bool showvgoal
        {
            get { return m_bGoalShowScoredVisitor; }
            set { m_bGoalShowScoredVisitor = value; }
        }

        public bool showhgoal
        {
            get { return m_bGoalShowScoredHome; }
            set { m_bGoalShowScoredHome = value; }
        }

        /// <summary>
        /// Besides the running score, the value is stored as given in the current period's goal
        /// column. Example: with periodNum 2 and a score of 3, m_arrGoals[0, 1] becomes 3.
        /// </summary>
        public int vscore
        {
            set
            {
                m_vscore = value;
                // Clamps the period to the 20 columns. A periodNum of 25 writes column 19. A
                // periodNum of 0 or less gives a negative index, and array access then throws
                // IndexOutOfRangeException, so the period must be at least 1 first.
                int period = (m_periodNum > m_arrGoals.GetLength(1) ? m_arrGoals.GetLength(1) : m_periodNum) - 1;
                m_arrGoals[0, period] = m_vscore;
            }
            get { return m_vscore; }
        }

        public int hscore
        {
            set
            {
                m_hscore = value;
                int period = (m_periodNum > m_arrGoals.GetLength(1) ? m_arrGoals.GetLength(1) : m_periodNum) - 1;
                m_arrGoals[1, period] = m_hscore;
            }
            get { return m_hscore; }
        }

        /// <summary>
        /// A period below 1 returns the running score rather than a sum of the columns; otherwise
        /// the stored column is returned, with periods over 20 reading column 19.
        /// </summary>
        public int getGoalCount(bool bVisitor, int nPeriod)
        {
            if (nPeriod < 1)
            {
                return (bVisitor ? m_vscore : m_hscore);
            }

            int period = (nPeriod > m_arrGoals.GetLength(1) ? m_arrGoals.GetLength(1) : nPeriod) - 1;
            return m_arrGoals[bVisitor ? 0 : 1, period];
        }

        /// <summary>
        /// Setting one side's goalie out clears the other side's flag, so at most one side shows a
        /// pulled goalie; setting false leaves the other side untouched.
        /// </summary>
        public bool hgoalieout
        {
            set
            {
                m_bHGoalieOut = value;
                if (m_bHGoalieOut) m_bVGoalieOut = false;
            }
            get { return m_bHGoalieOut; }
        }

        public bool vgoalieout
        {
            set
            {
                m_bVGoalieOut = value;
                if (m_bVGoalieOut) m_bHGoalieOut = false;
            }
            get { return m_bVGoalieOut; }
        }

        /// <summary>
        /// Same one-side-only rule as the goalie flags, applied to delayed penalties.
        /// </summary>
        public bool hdelayedpenalty
        {
            set
            {
                m_bHDelayedPenalty = value;
                if (m_bHDelayedPenalty) m_bVDelayedPenalty = false;
            }
            get { return m_bHDelayedPenalty; }
        }

        public bool vdelayedpenalty
        {
            set
            {
                m_bVDelayedPenalty = value;
                if (m_bVDelayedPenalty) m_bHDelayedPenalty = false;
            }
            get { return m_bVDelayedPenalty; }
        }

        /// <summary>
        /// A period below 1 sums all 20 columns for the team; otherwise it reads one column,
        /// clamped as in the setters.
        /// </summary>
        public int getPPCount(bool bVisitor, int nPeriod)
        {
            if (nPeriod < 1)
            {
                int nTotal = 0;
                int nTeam = (bVisitor ? 0 : 1);
                for (int nIndex = 0; nIndex < m_arrPPCount.GetLength(1); nIndex++)
                {
                    nTotal += m_arrPPCount[nTeam, nIndex];
                }

                return nTotal;
            }

            // Example: nPeriod 3 reads column 2, and nPeriod 30 reads column 19.
            int period = (nPeriod > m_arrPPCount.GetLength(1) ? m_arrPPCount.GetLength(1) : nPeriod) - 1;
            return m_arrPPCount[bVisitor ? 0 : 1, period];
        }

        /// <summary>
        /// Reads and writes the visitor's count for the current periodNum only, so changing the
        /// period switches which stored value this property shows.
        /// </summary>
        public int vppcount
        {
            set
            {
                int period = (m_periodNum > m_arrPPCount.GetLength(1) ? m_arrPPCount.GetLength(1) : m_periodNum) - 1;

                m_arrPPCount[0, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrPPCount.GetLength(1) ? m_arrPPCount.GetLength(1) : m_periodNum) - 1;
                return m_arrPPCount[0, period];
            }
        }

        public int hppcount
        {
            set
            {
                int period = (m_periodNum > m_arrPPCount.GetLength(1) ? m_arrPPCount.GetLength(1) : m_periodNum) - 1;

                m_arrPPCount[1, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrPPCount.GetLength(1) ? m_arrPPCount.GetLength(1) : m_periodNum) - 1;
                return m_arrPPCount[1, period];
            }
        }

        /// <summary>
        /// Same total-or-single-period rule as getPPCount, applied to successful power plays.
        /// </summary>
        public int getPPSuccessCount(bool bVisitor, int nPeriod)
        {
            if (nPeriod < 1)
            {
                int nTotal = 0;
                int nTeam = (bVisitor ? 0 : 1);

                for (int nIndex = 0; nIndex < m_arrPPSuccess.GetLength(1); nIndex++)
                {
                    nTotal += m_arrPPSuccess[nTeam, nIndex];
                }

                return nTotal;
            }

            int period = (nPeriod > m_arrPPSuccess.GetLength(1) ? m_arrPPSuccess.GetLength(1) : nPeriod) - 1;
            return m_arrPPSuccess[bVisitor ? 0 : 1, period];
        }

        /// <summary>
        /// Current-period success count for the visitor, subject to the same periodNum precondition
        /// as the other per-period setters.
        /// </summary>
        public int vppsuccess
        {
            set
            {
                int period = (m_periodNum > m_arrPPSuccess.GetLength(1) ? m_arrPPSuccess.GetLength(1) : m_periodNum) - 1;

                m_arrPPSuccess[0, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrPPSuccess.GetLength(1) ? m_arrPPSuccess.GetLength(1) : m_periodNum) - 1;
                return m_arrPPSuccess[0, period];
            }
        }

        public int hppsuccess
        {
            set
            {
                int period = (m_periodNum > m_arrPPSuccess.GetLength(1) ? m_arrPPSuccess.GetLength(1) : m_periodNum) - 1;
                m_arrPPSuccess[1, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrPPSuccess.GetLength(1) ? m_arrPPSuccess.GetLength(1) : m_periodNum) - 1;
                return m_arrPPSuccess[1, period];
            }
        }

        /// <summary>
        /// Same total-or-single-period rule, applied to shots. Because periods 20 and later share
        /// column 19, the total counts that shared column once.
        /// </summary>
        public int getShotCount(bool bVisitor, int nPeriod)
        {
            if (nPeriod < 1)
            {
                int nTotal = 0;
                int nTeam = (bVisitor ? 0 : 1);

                for (int nIndex = 0; nIndex < m_arrShotsOnGoals.GetLength(1); nIndex++)
                {
                    nTotal += m_arrShotsOnGoals[nTeam, nIndex];
                }

                return nTotal;
            }

            int period = (nPeriod > m_arrShotsOnGoals.GetLength(1) ? m_arrShotsOnGoals.GetLength(1) : nPeriod) - 1;
            return m_arrShotsOnGoals[bVisitor ? 0 : 1, period];
        }

        /// <summary>
        /// Current-period shot count, with the same clamping and the same requirement that
        /// periodNum be at least 1.
        /// </summary>
        public int vshots
        {
            set
            {
                int period = (m_periodNum > m_arrShotsOnGoals.GetLength(1) ? m_arrShotsOnGoals.GetLength(1) : m_periodNum) - 1;
                m_arrShotsOnGoals[0, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrShotsOnGoals.GetLength(1) ? m_arrShotsOnGoals.GetLength(1) : m_periodNum) - 1;
                return m_arrShotsOnGoals[0, period];
            }
        }

        public int hshots
        {
            set
            {
                int period = (m_periodNum > m_arrShotsOnGoals.GetLength(1) ? m_arrShotsOnGoals.GetLength(1) : m_periodNum) - 1;
                m_arrShotsOnGoals[1, period] = value;
            }
            get
            {
                int period = (m_periodNum > m_arrShotsOnGoals.GetLength(1) ? m_arrShotsOnGoals.GetLength(1) : m_periodNum) - 1;
                return m_arrShotsOnGoals[1, period];
            }
        }

        /// <summary>
        /// Stores any text as given; the equality check only skips an assignment that would not
        /// change anything.
        /// </summary>
        public string clock
        {
            set
            {
                if (m_clock == value) return;

                m_clock = value;
            }
            get { return m_clock; }
        }

        public string periodType
        {
            set { m_periodType = value; }
            get { return m_periodType; }
        }

        /// <summary>
        /// Sets the number and rebuilds the period label, and for periods past the regulation three
        /// it may also clear the shared last column of shots.
        /// </summary>
        public int periodNum
        {
            set
            {
                m_periodNum = value;

                // Periods 1 to 3, and also zero or negative values, get their label from
                // Utilities.ThIt; only values above 3 take the overtime branch.
                if (m_periodNum <= 3)
                {
                    m_period = Utilities.ThIt(m_periodNum);
                }
                else
                {
                    // Past the last column, every new overtime period shares column 19, so its
                    // shots are zeroed to start the count afresh. Example: moving to period 21
                    // clears m_arrShotsOnGoals[*, 19], and setting 21 again clears it again.
                    int length = m_arrShotsOnGoals.GetLength(1);

                    if (m_periodNum > length)
                    {
                        // Reset the last OT shots
                        length--;
                        m_arrShotsOnGoals[0, length] = 0;
                        m_arrShotsOnGoals[1, length] = 0;
                    }

                    // The first overtime of a regular-season game is labelled "OT". In playoffs,
                    // or from the fifth period on, the label is numbered: period 4 gives "1 OT"
                    // and period 6 gives "3 OT".
                    if (m_periodNum == 4 && !playoffs)
                    {
                        m_period = "OT";
                    }
                    else
                    {
                        m_period = (m_periodNum - 3) + " OT";
                    }
                }
            }
            get { return m_periodNum; }
        }

        public string period
        {
            get { return m_period; }
        }

        public string msg
        {
            set { m_msg = value; }
            get { return m_msg; }
        }

        public string sponsor
        {
            set { m_sponsor = value; }
            get { return m_sponsor; }
        }

        /// <summary>
        /// The setters fill slots as given, but the getters sort them, so slot 1 reads the longer
        /// time and slot 2 the shorter. Example: stored 30 and 90 read back as vPen1 90 and vPen2
        /// 30.
        /// </summary>
        public int vPen1
        {
            set { m_vPen1 = value; }
            get { return m_vPen1 > m_vPen2 ? m_vPen1 : m_vPen2; }
        }

        /// <summary>
        /// Returns the smaller of the two times, so with non-negative times a non-zero vPen2 means
        /// both visitor slots are running.
        /// </summary>
        public int vPen2
        {
            set { m_vPen2 = value; }
            get { return m_vPen1 < m_vPen2 ? m_vPen1 : m_vPen2; }
        }

        /// <summary>
        /// Home slots use the same sorting, with hPen1 the longer time and hPen2 the shorter.
        /// </summary>
        public int hPen1
        {
            set { m_hPen1 = value; }
            get { return m_hPen1 > m_hPen2 ? m_hPen1 : m_hPen2; }
        }

        public int hPen2
        {
            set { m_hPen2 = value; }
            get { return m_hPen1 < m_hPen2 ? m_hPen1 : m_hPen2; }
        }

        public string vPen1Player
        {
            set { m_vPen1Player = value; }
            get { return m_vPen1Player; }
        }

        public string vPen2Player
        {
            set { m_vPen2Player = value; }
            get { return m_vPen2Player; }
        }

        public string hPen1Player
        {
            set { m_hPen1Player = value; }
            get { return m_hPen1Player; }
        }

        public string hPen2Player
        {
            set { m_hPen2Player = value; }
            get { return m_hPen2Player; }
        }

        public string league
        {
            set { m_league = value; }
            get { return m_league; }
        }

        public string leagueLogo
        {
            set { m_strLeagueLogoFile = value; }
            get { return m_strLeagueLogoFile; }
        }

        public bool playoffs
        {
            set { m_playoffs = value; }
            get { return m_playoffs; }
        }

        public bool animateOff
        {
            set { m_animateOff = value; }
            get { return m_animateOff; }
        }

        #region -- Score Bug --

        /// <summary>
        /// Read-only; nothing in this class assigns the field behind it, so it keeps its initial
        /// false.
        /// </summary>
        public bool SBPowerPlayOn
        {
            get { return m_bSBPowerPlayOn; }
        }

        public bool SBPowerPlayAutoShowSponsor
        {
            get { return m_bSBPowerPlayAutoShowSponsor; }
            set { m_bSBPowerPlayAutoShowSponsor = value; }
        }

        public bool SBPowerPlayAutoShowStats
        {
            get { return m_bSBPowerPlayAutoShowStats; }
            set { m_bSBPowerPlayAutoShowStats = value; }
        }

        public bool SBPowerPlayShowSponsor
        {
            get { return m_bSBPowerPlayShowSponsor; }
            set { m_bSBPowerPlayShowSponsor = value; }
        }

        public bool SBPowerPlayUseSponsor
        {
            get { return m_bSBPowerPlayUseSponsor; }
            set { m_bSBPowerPlayUseSponsor = value; }
        }

        public string SBPowerPlaySponsorFile
        {
            get { return m_strSBPowerPlaySponsorFile; }
            set { m_strSBPowerPlaySponsorFile = value; }
        }

        /// <summary>
        /// The big-score and shots-on-goal options below are plain stored values read by no method
        /// here.
        /// </summary>
        public bool BigScoreShowTeam
        {
            get { return m_bBigScoreShowTeam; }
            set { m_bBigScoreShowTeam = value; }
        }

        public bool BigScoreShowSponsor
        {
            get { return m_bBigScoreShowSponsor; }
            set { m_bBigScoreShowSponsor = value; }
        }

        public string BigScoreSponsorFile
        {
            get { return m_strBigScoreSponsorFile; }
            set { m_strBigScoreSponsorFile = value; }
        }

        public bool ShotsOnGoalShowSponsor
        {
            get { return m_bShotsOnGoalShowSponsor; }
            set { m_bShotsOnGoalShowSponsor = value; }
        }

        public string ShotsOnGoalSponsorFile
        {
            get { return m_strShotsOnGoalSponsorFile; }
            set { m_strShotsOnGoalSponsorFile = value; }
        }

        #endregion -- Score Bug --

        #endregion -- Public Interfaces --

        #region -- Local Data/Graphics Updates --

        /// <summary>
        /// Maps the four sorted penalty times to a manpower situation, the side that has the
        /// advantage, and an m:ss text for the penalty that will next change the situation. The
        /// defaults set first stand for even strength and for any combination that no branch below
        /// matches.
        /// </summary>
        void CalcPenClock(out ManAdvantage ma,
            out bool ppForHome, out string penClock)
        {
            // Reads through the sorting getters, so the 1 slot is the longer time and the 2 slot
            // the shorter, which the branch tests below depend on.
            int nV1 = vPen1;
            int nV2 = vPen2;
            int nH1 = hPen1;
            int nH2 = hPen2;

            ma = ManAdvantage.MA_5on5;
            ppForHome = true;
            penClock = string.Empty;

            // No team has a second penalty. Since the sorted 2 slot is only non-zero when slot 1
            // also is, at most one penalty per side is running here.
            if (nV2 == 0 && nH2 == 0)
            {
                if (nH1 == 0 && nV1 == 0)
                {
                    ma = ManAdvantage.MA_5on5;
                    ppForHome = true;
                    penClock = string.Empty;
                }
                else if (nH1 != 0 && nV1 != 0)
                {
                    // One penalty on each side gives four on four with no penalty clock shown.
                    ma = ManAdvantage.MA_4on4;
                    ppForHome = true;
                    penClock = string.Empty;
                }
                else if (nV1 != 0)
                {
                    // Only the visitor is short, so home has five on four and the clock shows the
                    // visitor's time. Example: 125 seconds formats as 2 + ":" + "05", giving
                    // "2:05".
                    ma = ManAdvantage.MA_5on4;
                    ppForHome = true;
                    penClock = (nV1 / 60).ToString() + ":" + (nV1 % 60).ToString("0#");
                }
                else
                {
                    // Only the home team is short, so the visitor has the advantage and the clock
                    // shows the home penalty.
                    ma = ManAdvantage.MA_5on4;
                    ppForHome = false;
                    penClock = (nH1 / 60).ToString() + ":" + (nH1 % 60).ToString("0#");
                }
            }
            else if (nV2 != 0 && nH2 != 0)
            {
                // Both teams have two penalties running, giving three on three with no clock.
                ma = ManAdvantage.MA_3on3;
                ppForHome = true;
                penClock = string.Empty;
            }
            else if (nV1 == 0)
            {
                // The visitor has no penalty and home has two, giving the visitor five on three
                // and a clock from nH2, the shorter home time, which ends first.
                ma = ManAdvantage.MA_5on3;
                ppForHome = false;
                penClock = (nH2 / 60).ToString() + ":" + (nH2 % 60).ToString("0#");
            }
            else if (nH1 == 0)
            {
                // Home has no penalty and the visitor has two, giving home five on three with the
                // visitor's shorter time as the clock.
                ma = ManAdvantage.MA_5on3;
                ppForHome = true;
                penClock = (nV2 / 60).ToString() + ":" + (nV2 % 60).ToString("0#");
            }
            else if (nV2 == 0)
            {
                // Visitor one and home two give the visitor four on three.
                ma = ManAdvantage.MA_4on3;
                ppForHome = false;
                // Example: nV1 60, nH1 120 and nH2 90 give 90 >= 60, so the clock shows nH1 as
                // "2:00"; with nH2 30 it would show "0:30".
                if (nH2 >= nV1)
                {
                    penClock = (nH1 / 60).ToString() + ":" + (nH1 % 60).ToString("0#");
                }
                else
                {
                    penClock = (nH2 / 60).ToString() + ":" + (nH2 % 60).ToString("0#");
                }
            }
            else if (nH2 == 0)
            {
                // Home one and the visitor two give home four on three, with the visitor's times
                // tested in the same mirrored way.
                ma = ManAdvantage.MA_4on3;
                ppForHome = true;
                // Example: nH1 45, nV1 100 and nV2 80 give 80 >= 45, so the clock shows nV1 as
                // "1:40"; with nV2 20 it would show "0:20".
                if (nV2 >= nH1)
                {
                    penClock = (nV1 / 60).ToString() + ":" + (nV1 % 60).ToString("0#");
                }
                else
                {
                    penClock = (nV2 / 60).ToString() + ":" + (nV2 % 60).ToString("0#");
                }
            }
        }

        #endregion -- Local Data/Graphics Updates --
    }
}
