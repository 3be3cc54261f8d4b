/*
 * Drives Program.Start on a TestLeague and checks what it leaves in Globals. With teams added and
 * no server listening, start loads the standings, team data and controller, then falls back to
 * offline mode with a local XPR opened for this client. With the lockout on, it refuses to start
 * after one message box. With a HockeyServer published on the configured address and port, the
 * client goes online and its XPR writes reach the server.
 */
using System;
using HockeyScorebugClient;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_OpensTheLeagueBuildsTheTeamsAndWorksOfflineWithNoServer()
        {
            using (TestLeague league = new TestLeague())
            {
                league.AddTeams();

                Assert.True(Program.Start());

                Assert.Equal(2, Globals.Datafeed.Standings.Rows.Count);
                TeamInfo tiHome = Utils.GetTeamDataFor("Ottawa Senators");
                // Code, name and city come from the standings row that AddTeams saved; the
                // controller comes from the league's Controllers.txt line.
                Assert.Equal(new[] { "OTT", "Senators", "Ottawa", "Daktronics" }, new[] { tiHome.code, tiHome.name, tiHome.city, tiHome.controller });
                Assert.Equal(new[] { "TOR", "Toronto", "OTT", "Ottawa" }, new[] { Globals.VTeamShort, Globals.VTeamCity, Globals.HTeamShort, Globals.HTeamCity });
                // The home team's Daktronics entry sets the active controller type.
                Assert.Equal(HockeyController.ControllerType.Daktronics, Globals.Controller.controllerType);

                Assert.True(Globals.OfflineMode);
                XPR xpr = Assert.IsType<XPR>(Globals.xpr);
                Assert.True(xpr.IsOpened(Globals.ClientID));
                // The local XPR carries the league and both teams: the visitor by code and full
                // name, the home team by city and name.
                Assert.Equal(new[] { "NHL", "TOR", "Toronto Maple Leafs", "Ottawa", "Senators" }, new[] { xpr.league, xpr.vteam, xpr.vteamFull, xpr.hteamCity, xpr.hteamName });
            }
        }

        [Fact]
        public void Start_RefusedPastTheLockoutDate()
        {
            using (TestLeague league = new TestLeague())
            {
                // Cleared so the assert below can tell whether start got as far as loading a
                // datafeed.
                Globals.Datafeed = null;
                Globals.EnableLockout = true;
                try
                {
                    bool bStarted = true;
                    // Start shows one modal box; CloseMessageBoxes closes it so the call can
                    // return.
                    Assert.Single(TestLeague.CloseMessageBoxes(() => bStarted = Program.Start()));
                    Assert.False(bStarted);
                    Assert.Null(Globals.Datafeed);
                }
                finally
                {
                    // EnableLockout is static; left on, it would refuse every later start.
                    Globals.EnableLockout = false;
                }
            }
        }

        [Fact]
        public void Start_ConnectsToTheGraphicsServer()
        {
            using (TestLeague league = new TestLeague())
            {
                league.AddTeams();
                // Published on the address and port that TestLeague set in Globals, so start finds
                // a server and stays online.
                HockeyServer.HockeyServer server = HockeyServer.HockeyServer.Publish(Globals.IPaddress, Globals.Port);
                try
                {
                    Assert.True(Program.Start());

                    Assert.False(Globals.OfflineMode);
                    Assert.Equal("OTT", server.hteam);
                    // A score set on the client's XPR is read back through the server object.
                    Globals.xpr.vscore = 3;
                    Assert.Equal(3, server.vscore);
                }
                finally
                {
                    // Removes the channel and the server object published above.
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(
                        System.Runtime.Remoting.Channels.ChannelServices.GetChannel("HockeyServer"));
                    System.Runtime.Remoting.RemotingServices.Disconnect(server);
                }
            }
        }
    }
}
