/*
 * Runs the main window on a started client and drives it through its controls. startWindow needs
 * Program.Start to succeed before FormMain is built, and pumps pending messages once after showing
 * the window. The cases edit a standings cell and save, toggle the score bug against a published
 * HockeyServer while capturing console output, and pick a controller for the home team. Each case
 * then checks the globals and files that the action changed.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using HockeyScorebugClient;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// The client started on the test's league, its window shown.
        /// </summary>
        static FormMain startWindow()
        {
            Assert.True(Program.Start());
            FormMain form = new FormMain();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Save_WritesTheEditAndNoRowForAdding()
        {
            using (TestLeague league = new TestLeague())
            {
                league.AddTeams();
                using (FormMain form = startWindow())
                {
                    // Index 2 of the table combo is expected to show the standings, which have a
                    // City column.
                    form.cboTable.SelectedIndex = 2;
                    int nCity = form.dgvStats.Columns["City"].Index;
                    form.dgvStats.CurrentCell = form.dgvStats.Rows[1].Cells[nCity];
                    form.dgvStats.BeginEdit(false);
                    form.dgvStats.EditingControl.Text = "Kanata";
                    // Moving to another row commits the edit, and DoEvents lets the grid process
                    // it before Save.
                    form.dgvStats.CurrentCell = form.dgvStats.Rows[0].Cells[nCity];
                    Application.DoEvents();

                    form.btnSave.PerformClick();

                    // The standings are reloaded from storage through a new datafeed to see what
                    // Save wrote.
                    DataTable dtStandings = new GenericDatafeed(Globals.League).Standings;
                    Assert.Equal(2, dtStandings.Rows.Count);
                    Assert.Single(dtStandings.Select("City = 'Kanata'"));
                    // The grid has as many rows as the table, so it shows no blank row for adding.
                    Assert.Equal(Globals.Datafeed.Standings.Rows.Count, form.dgvStats.Rows.Count);
                }
            }
        }

        [Fact]
        public void ScoreBug_TurnedOnAndOffByItsButton()
        {
            using (TestLeague league = new TestLeague())
            {
                league.AddTeams();
                HockeyServer.HockeyServer server = HockeyServer.HockeyServer.Publish(Globals.IPaddress, Globals.Port);
                TextWriter twOut = Console.Out;
                StringWriter swCalls = new StringWriter();
                try
                {
                    using (FormMain form = startWindow())
                    {
                        // Console output is captured only around the clicks, so just the lines
                        // written during them are recorded.
                        Console.SetOut(swCalls);
                        form.btnScoreBug.PerformClick();
                        Assert.Equal("Score Bug Off", form.btnScoreBug.Text);
                        form.btnScoreBug.PerformClick();
                        Assert.Equal("Score Bug On", form.btnScoreBug.Text);
                    }
                }
                finally
                {
                    Console.SetOut(twOut);
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(
                        System.Runtime.Remoting.Channels.ChannelServices.GetChannel("HockeyServer"));
                    System.Runtime.Remoting.RemotingServices.Disconnect(server);
                }
                // Exactly two lines are expected; the trailing empty item comes from the last
                // newline.
                Assert.Equal(new[] { "BugOn(False)", "BugOff()", "" }, swCalls.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            }
        }

        [Fact]
        public void Controller_ChosenForTheHomeTeamAndKept()
        {
            using (TestLeague league = new TestLeague())
            {
                league.AddTeams();
                // Both teams are listed so the case can check that only the home team's line
                // changes.
                File.WriteAllText(Globals.LeaguePath + "Controllers.txt", "Toronto Maple Leafs;OES\nOttawa Senators;Daktronics\n");
                using (FormMain form = startWindow())
                {
                    // Setting SelectedItem alone does not raise SelectionChangeCommitted, so the
                    // protected raiser is invoked by reflection as a user's pick would.
                    form.cboController.SelectedItem = "Whiteway";
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form.cboController, new object[] { EventArgs.Empty });

                    Assert.Equal(HockeyController.ControllerType.Whiteway, Globals.Controller.controllerType);
                    // The file is rewritten with Ottawa's controller replaced and Toronto's kept,
                    // in the same order.
                    Assert.Equal(new[] { "Toronto Maple Leafs;OES", "Ottawa Senators;Whiteway" }, File.ReadAllLines(Globals.ControllersFile));
                }
            }
        }
    }
}
