/*
 * Checks XPR on its own, with no server. Shootout results are stored by shot number and a team
 * flag. Shot, goal and power-play tallies go to the slot of the current periodNum and are read per
 * period, with period 0 as the total. Some paired flags and penalties adjust each other when set,
 * period labels depend on the period number and playoffs, and the clock text follows the open
 * state and count direction.
 */
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class XprTests
    {
        [Fact]
        public void Shootout_ResultsKeptPerShotAndTeam()
        {
            XPR xpr = new XPR();
            // The two trailing flags set the stored result: the first set gives 1, the second set
            // gives -1, and neither gives 0.
            xpr.AddShootoutResult(1, true, true, false);
            xpr.AddShootoutResult(1, false, false, true);
            xpr.AddShootoutResult(2, true, false, false);

            Assert.Equal(new[] { 1, -1, 0 }, new[] { xpr.GetShootoutResult(1, true), xpr.GetShootoutResult(1, false),
                xpr.GetShootoutResult(2, true) });

            // Adding again for the same shot and team replaces the earlier result.
            xpr.AddShootoutResult(1, true, false, true);
            Assert.Equal(-1, xpr.GetShootoutResult(1, true));

            // Removing shot 1 clears it for both teams, while shot 2 still counts as a result.
            xpr.RemoveShootoutResult(1);
            Assert.Equal(0, xpr.GetShootoutResult(1, false));
            Assert.True(xpr.HasShootoutResults());
            xpr.ClearShootoutResults();
            Assert.False(xpr.HasShootoutResults());
        }

        [Fact]
        public void Tallies_KeptPerPeriodAndTotalled()
        {
            XPR xpr = new XPR();
            xpr.vshots = 10;
            xpr.vscore = 1;
            xpr.hppcount = 2;
            xpr.hppsuccess = 1;
            // Writes to vshots and vscore go to the current period's slot, so period 2 takes the
            // values set next.
            xpr.periodNum = 2;
            xpr.vshots = 7;
            xpr.vscore = 3;

            // Shots in period 0 are the sum: 10 + 7 = 17.
            Assert.Equal(new[] { 10, 7, 17 }, new[] { xpr.getShotCount(true, 1), xpr.getShotCount(true, 2), xpr.getShotCount(true, 0) });
            // Goals are not summed: period 0 gives 3, the same as period 2, not 1 + 3.
            Assert.Equal(new[] { 1, 3, 3 }, new[] { xpr.getGoalCount(true, 1), xpr.getGoalCount(true, 2), xpr.getGoalCount(true, 0) });
            // Power plays written through hppcount are read with the team flag false.
            Assert.Equal(new[] { 2, 0, 2 }, new[] { xpr.getPPCount(false, 1), xpr.getPPCount(false, 2), xpr.getPPCount(false, 0) });
            Assert.Equal(1, xpr.getPPSuccessCount(false, 0));

            // Periods past the twentieth share the last column, which starts each one at zero.
            xpr.periodNum = 21;
            xpr.hshots = 4;
            xpr.periodNum = 22;
            Assert.Equal(0, xpr.hshots);
            // Period 25 reads the same shared last column, still at zero after period 22 started.
            Assert.Equal(0, xpr.getShotCount(false, 25));
        }

        [Theory]
        [InlineData(2, false, "2nd")]
        [InlineData(4, false, "OT")]
        [InlineData(4, true, "1 OT")]
        [InlineData(5, false, "2 OT")]
        public void PeriodLabels(int nPeriod, bool bPlayoffs, string strLabel)
        {
            XPR xpr = new XPR();
            xpr.playoffs = bPlayoffs;
            xpr.periodNum = nPeriod;
            // Outside the playoffs, period 4 reads OT and period 5 reads 2 OT; in the playoffs,
            // period 4 is already numbered.
            Assert.Equal(strLabel, xpr.period);
        }

        [Fact]
        public void GoalieOutAndDelayedPenalty_OneTeamAtATime()
        {
            XPR xpr = new XPR();
            xpr.hgoalieout = true;
            xpr.vgoalieout = true;
            // Setting the visitor's goalie-out flag clears the home one.
            Assert.False(xpr.hgoalieout);

            xpr.vdelayedpenalty = true;
            xpr.hdelayedpenalty = true;
            // Likewise the later delayed penalty stays and the earlier side's flag is cleared.
            Assert.False(xpr.vdelayedpenalty);
            Assert.True(xpr.hdelayedpenalty);
        }

        [Fact]
        public void Penalties_LongerReadsFirst()
        {
            XPR xpr = new XPR();
            xpr.vPen1 = 30;
            xpr.vPen2 = 90;
            xpr.hPen2 = 45;

            // The visitor's two penalties are swapped so the longer, 90, comes first; the home
            // side's lone 45 moves from slot 2 to slot 1.
            Assert.Equal(new[] { 90, 30, 45, 0 }, new[] { xpr.vPen1, xpr.vPen2, xpr.hPen1, xpr.hPen2 });
        }

        [Fact]
        public void OpenAndClockDirection()
        {
            XPR xpr = new XPR();
            string strErr = string.Empty;
            // After Open the clock reads 20:00, and switching to count-up shows 0:00.
            Assert.True(xpr.Open(1, "id", ref strErr));
            Assert.True(xpr.IsOpened("id"));
            Assert.Equal("20:00", xpr.clock);
            xpr.clockCountUp = true;
            Assert.Equal("0:00", xpr.clock);
            // Closing with the same id leaves it no longer open.
            xpr.Close("id");
            Assert.False(xpr.IsOpened("id"));
        }
    }
}
