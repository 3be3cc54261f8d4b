/*
 * The main window lets the user view and edit the player stats, goalie stats or standings from
 * Globals.Datafeed in one grid, switch the score bug on and off, pick the home team's scoreboard
 * controller, and run the AutoPilot. For the AutoPilot, bytes from m_portController reach
 * portController_DataReceived, which hands them to Globals.Controller.Decode. Each frame it
 * decodes becomes a snapshot, and BeginInvoke passes that snapshot to sendAutoPilotData on the
 * window's thread. sendAutoPilotData writes the changed fields to Globals.xpr and then calls
 * Refresh. Saving commits the grid's pending edit, saves the table shown and reloads the teams
 * when the standings changed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MineRia;

namespace HockeyScorebugClient
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The window's own record of whether the bug is shown. It starts off and flips on each
        /// click; it is never read back from the graphics.
        /// </summary>
        private bool m_bScoreBugOn = false;
        /// <summary>
        /// Opened and closed only by the AutoPilot check box; its DataReceived handler is attached
        /// once, in the constructor.
        /// </summary>
        private SciCom.PortController m_portController = new SciCom.PortController();

        public FormMain()
        {
            InitializeComponent();

            // For example, in offline mode the title is "Hockey Scorebug Client - " followed by
            // the league and then " - Offline".
            Text = "Hockey Scorebug Client - " + Globals.League + (Globals.OfflineMode ? " - Offline" : "");
            Utils.SetButtonState(btnScoreBug, m_bScoreBugOn);
            // The index starts at -1, so setting 0 raises SelectedIndexChanged, whose handler
            // showTable puts the player stats in the grid as the form opens.
            cboTable.SelectedIndex = 0;

            cboController.Items.AddRange(Globals.Controller.EnumControllers().ToArray());
            cboController.SelectedItem = Utils.GetTeamController(Globals.HTeam);

            m_portController.DataReceived += portController_DataReceived;
        }

        #region -- Stats --

        /// <summary>
        /// The table shown: 0 for the player stats, 1 for the goalie stats and 2 for the standings.
        /// </summary>
        private DataTable currentTable()
        {
            // Any index other than 1 or 2, including -1, gives the player stats.
            switch (cboTable.SelectedIndex)
            {
                case 1: return Globals.Datafeed.GoalieStats;
                case 2: return Globals.Datafeed.Standings;
            }
            return Globals.Datafeed.PlayerStats;
        }

        private string titleForField(string strDbField)
        {
            switch (cboTable.SelectedIndex)
            {
                case 1: return Globals.Datafeed.GoalieStatsTitleForField(strDbField);
                case 2: return Globals.Datafeed.StandingsTitleForField(strDbField);
            }
            return Globals.Datafeed.PlayerStatsTitleForField(strDbField);
        }

        private void cboTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            showTable();
        }

        /// <summary>
        /// Binds the grid to the table chosen, with the columns' titles.
        /// </summary>
        private void showTable()
        {
            // Clearing the source first makes the grid rebind and rebuild its columns even when
            // currentTable returns the same table as before, as after an update.
            dgvStats.DataSource = null;
            dgvStats.DataSource = currentTable();
            foreach (DataGridViewColumn col in dgvStats.Columns)
            {
                // DataPropertyName is the table's column name; titleForField maps it with the
                // title function for the table chosen.
                col.HeaderText = titleForField(col.DataPropertyName);
            }
        }

        private void btnUpdateDatabase_Click(object sender, EventArgs e)
        {
            // Only a successful update reloads the teams and redraws the grid; a failed one leaves
            // both as they were.
            if (Globals.Datafeed.UpdateDatabase())
            {
                Program.LoadTeams();
                showTable();
            }
        }

        private void btnUpdateDatabaseXml_Click(object sender, EventArgs e)
        {
            if (Globals.Datafeed.UpdateDatabaseXml())
            {
                Program.LoadTeams();
                showTable();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Ends the edit of the current row, so that its values are in the table.
            dgvStats.EndEdit();
            // EndEdit commits the cell to its row; EndCurrentEdit on the binding's manager then
            // commits that row to the DataTable before it is saved.
            BindingContext[dgvStats.DataSource].EndCurrentEdit();

            string strErrorMsg = String.Empty;
            bool bSaved;
            // Uses the same index mapping as currentTable, so the table saved is the one shown.
            switch (cboTable.SelectedIndex)
            {
                case 1: bSaved = Globals.Datafeed.UpdateGoalieStats(ref strErrorMsg); break;
                case 2: bSaved = Globals.Datafeed.UpdateStandings(ref strErrorMsg); break;
                default: bSaved = Globals.Datafeed.UpdatePlayerStats(ref strErrorMsg); break;
            }

            if (!bSaved)
            {
                // cboTable.Text is the item's name, so the message reads, for example, "Unable to
                // save the Goalie Stats. Reason: " followed by the error.
                MessageBox.Show("Unable to save the " + cboTable.Text + ". Reason: " + strErrorMsg,
                    "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (Globals.Datafeed.StandingsChanged())
            {
                // StandingsChanged is checked only after a successful save, whichever table was
                // saved. The teams are reloaded before AcceptStandingsChanges runs.
                Program.LoadTeams();
                Globals.Datafeed.AcceptStandingsChanges();
            }
        }

        #endregion -- Stats --

        private void btnScoreBug_Click(object sender, EventArgs e)
        {
            // The flag flips before the call, and the call's outcome is not checked, so the button
            // shows the state asked for.
            m_bScoreBugOn = !m_bScoreBugOn;
            if (m_bScoreBugOn)
            {
                Globals.xpr.BugOn(false);
            }
            else
            {
                Globals.xpr.BugOff();
            }
            Utils.SetButtonState(btnScoreBug, m_bScoreBugOn);
        }

        /// <summary>
        /// The home team's scoreboard controller, kept in the controllers file.
        /// </summary>
        private void cboController_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string strController = cboController.SelectedItem.ToString();
            Globals.Controller.SetController(strController);

            // Only the first entry for the home team is updated; a team with no entry gets a new
            // one.
            ControllerInfo ciHome = Globals.TeamControllers.Find(delegate (ControllerInfo ci) { return ci.Team == Globals.HTeam; });
            if (ciHome != null)
            {
                ciHome.Controller = strController;
            }
            else
            {
                Globals.TeamControllers.Add(new ControllerInfo(Globals.HTeam, strController));
            }
            // The whole list is written out after each change.
            Utils.SaveControllers(Globals.ControllersFile, Globals.TeamControllers);
        }

        #region -- AutoPilot --

        private void chkAutoPilot_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking closes the port and stops the AutoPilot. This includes the uncheck made
            // after a failed open, because setting Checked to false there calls this handler
            // again.
            if (!chkAutoPilot.Checked)
            {
                m_portController.Close();
                Globals.AutoPilot = false;
                return;
            }

            // The manual flags are passed to the controller before the port opens, so it decodes
            // with them from the first frame.
            Globals.Controller.shotsManual = Globals.AutoPilotManualShotsOnGoal;
            Globals.Controller.periodManual = Globals.AutoPilotManualPeriods;
            try
            {
                m_portController.Open(Globals.AutoPilotPortName, Globals.AutoPilotBaudRate, Globals.AutoPilotDataBits,
                    Globals.AutoPilotStopBits, Globals.AutoPilotParity);
                // Set only when Open returns without throwing.
                Globals.AutoPilot = true;
            }
            catch (Exception x)
            {
                ErrorLog.Log(ErrorLogType.Error, "AutoPilot: unable to open port '" + Globals.AutoPilotPortName + "'. Reason: " + x.Message);
                MessageBox.Show("Unable to open the AutoPilot port '" + Globals.AutoPilotPortName + "'. Reason: " + x.Message,
                    "AutoPilot", MessageBoxButtons.OK, MessageBoxIcon.Error);
                chkAutoPilot.Checked = false;
            }
        }

        /// <summary>
        /// Runs on the port's reader thread. A read can hold several frames, and Decode takes one
        /// a call; each frame's snapshot goes to the window's thread.
        /// </summary>
        private void portController_DataReceived(byte[] data)
        {
            // For example, a read that holds two frames gives Decode(data) true, and the first
            // snapshot is sent. Decode on an empty array then gives true for the buffered second
            // frame, which is also sent, and a further call gives false, which ends the loop.
            bool bFrame = Globals.Controller.Decode(data);
            while (bFrame)
            {
                // The snapshot is taken here, on the reader thread, before the next Decode.
                // BeginInvoke queues the call and does not wait for it.
                BeginInvoke(new Action<AutoPilotData>(sendAutoPilotData), AutoPilotData.GetControllerData(Globals.Controller));
                bFrame = Globals.Controller.Decode(new byte[0]);
            }
        }

        /// <summary>
        /// Sends the graphics what changed, except what the AutoPilot settings keep by hand.
        /// </summary>
        private void sendAutoPilotData(AutoPilotData apd)
        {
            // A group set as manual in the AutoPilot settings is skipped as a whole. Within any
            // other group, only the fields marked dirty are sent.
            if (!Globals.AutoPilotManualScores)
            {
                if (apd.vscoreDirty) Globals.xpr.vscore = apd.vscore;
                if (apd.hscoreDirty) Globals.xpr.hscore = apd.hscore;
            }
            if (!Globals.AutoPilotManualPeriods && apd.periodDirty)
            {
                Globals.xpr.periodNum = apd.period;
            }
            if (!Globals.AutoPilotManualShotsOnGoal)
            {
                if (apd.vshotsDirty) Globals.xpr.vshots = apd.vshots;
                if (apd.hshotsDirty) Globals.xpr.hshots = apd.hshots;
            }
            if (!Globals.AutoPilotManualClock && apd.clockDirty)
            {
                // For example, 5 minutes and 7 seconds gives "5:07".
                string strClock = apd.minutes.ToString() + ":" + apd.seconds.ToString("00");
                if (Globals.ClockCountUp)
                {
                    // Counting up takes precedence over showing tenths.
                    strClock = Utils.GetCountUpClockTime(strClock);
                }
                else if (apd.minutes == 0 && Globals.AutoPilotShowSec10)
                {
                    // Under a minute, 42 seconds and 3 tenths give "42.3"; the seconds are not
                    // padded, so 5 seconds gives "5.3".
                    strClock = apd.seconds.ToString() + "." + apd.seconds10.ToString();
                }
                Globals.xpr.clock = strClock;
            }
            if (!Globals.AutoPilotManualPenalties)
            {
                // Penalty time is sent as a total of seconds, for example 1 minute 30 seconds as
                // 90.
                if (apd.ppV1Dirty) Globals.xpr.vPen1 = apd.ppV1Min * 60 + apd.ppV1Sec;
                if (apd.ppV2Dirty) Globals.xpr.vPen2 = apd.ppV2Min * 60 + apd.ppV2Sec;
                if (apd.ppH1Dirty) Globals.xpr.hPen1 = apd.ppH1Min * 60 + apd.ppH1Sec;
                if (apd.ppH2Dirty) Globals.xpr.hPen2 = apd.ppH2Min * 60 + apd.ppH2Sec;
                if (apd.ppV1PlayerDirty) Globals.xpr.vPen1Player = apd.ppV1Player;
                if (apd.ppV2PlayerDirty) Globals.xpr.vPen2Player = apd.ppV2Player;
                if (apd.ppH1PlayerDirty) Globals.xpr.hPen1Player = apd.ppH1Player;
                if (apd.ppH2PlayerDirty) Globals.xpr.hPen2Player = apd.ppH2Player;
            }
            // Runs after every snapshot, even when no field was sent.
            Globals.xpr.Refresh(false);
        }

        #endregion -- AutoPilot --
    }
}
