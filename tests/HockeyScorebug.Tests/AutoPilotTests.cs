/*
 * Drives the client's window end to end. A pseudo-terminal pair carries controller frames into the
 * port that the window opens, and each test pumps the message loop until Globals.xpr shows the
 * decoded values. Each test builds a league, then the serial line, then the form, and the nested
 * using blocks dispose them in reverse order. Settings such as manual scores are set on Globals
 * before the form is built.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using HockeyScorebugClient;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class AutoPilotTests
    {
        /// <summary>
        /// The scoreboard's serial line: a pseudo-terminal pair, the client's port at one end and
        /// the controller's frames written into the other.
        /// </summary>
        sealed class Scoreboard : IDisposable
        {
            public readonly string Port;
            private Process m_socat;
            private FileStream m_feed;

            public Scoreboard(string strFolder)
            {
                Port = strFolder + "scoreboard";
                string strFeed = strFolder + "scoreboard-feed";
                // The spawned process creates two linked pseudo-terminals, with symbolic links at
                // Port and at the feed path.
                m_socat = Process.Start("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + strFeed);
                // Waits at most 100 × 50 ms, about 5 s, for both links. If they never appear,
                // opening the feed below throws.
                for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(strFeed)); i++)
                {
                    Thread.Sleep(50);
                }
                // A one-byte buffer, together with the Flush in Write, makes each frame reach the
                // other end at once.
                m_feed = new FileStream(strFeed, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            }

            public void Write(byte[] frame)
            {
                m_feed.Write(frame, 0, frame.Length);
                m_feed.Flush();
            }

            public void Dispose()
            {
                m_feed.Dispose();
                // The feed is closed first, then the process is ended and waited for, so no
                // process is left behind for the next test.
                m_socat.Kill();
                m_socat.WaitForExit();
            }
        }

        /// <summary>
        /// The client started offline on the test's league, whose home team has a Daktronics
        /// controller, with its window's AutoPilot box checked.
        /// </summary>
        static FormMain startAutoPilot(TestLeague league, string strPort)
        {
            league.AddTeams();
            Assert.True(Program.Start());
            // Set before the form exists so that checking the box uses this port. The last test
            // shows that a bad name here makes the checking fail.
            Globals.AutoPilotPortName = strPort;
            FormMain form = new FormMain();
            // Reading Handle creates the window handle, which a form that is never shown would
            // otherwise lack.
            Assert.NotEqual(IntPtr.Zero, form.Handle);
            form.chkAutoPilot.Checked = true;
            return form;
        }

        static void pumpUntil(Func<bool> done)
        {
            // Up to 500 rounds of 20 ms, about 10 s. DoEvents lets work queued to the window's
            // thread run, and the final Assert fails the test if the condition never held.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        [Fact]
        public void AutoPilot_SendsTheControllersFramesToTheGraphics()
        {
            using (TestLeague league = new TestLeague())
            using (Scoreboard board = new Scoreboard(league.Folder))
            using (FormMain form = startAutoPilot(league, board.Port))
            {
                XPR xpr = (XPR)Globals.xpr;
                Assert.True(Globals.AutoPilot);

                board.Write(Frames.Daktronics(12, 30, 0, 3));
                pumpUntil(() => xpr.hscore == 3);
                // The 1:30 home penalty arrives as 90 seconds. The blank visitor slot gives 0 and
                // an empty player.
                Assert.Equal(new[] { 2, 2, 21, 18, 90, 0 }, new[] { xpr.vscore, xpr.periodNum, xpr.hshots, xpr.vshots, xpr.hPen1, xpr.vPen1 });
                Assert.Equal(new[] { "12:30", "17", "" }, new[] { xpr.clock, xpr.hPen1Player, xpr.vPen1Player });

                // Switching the shared controller mid-run makes the next bytes decode as the
                // 28-byte binary frame.
                Globals.Controller.SetController("Whiteway");
                board.Write(Frames.Whiteway(false, 0, 45, 7, 4));
                pumpUntil(() => xpr.hscore == 4);
                // Under a minute the clock shows seconds and tenths, so 0:45.7 becomes "45.7".
                Assert.Equal("45.7", xpr.clock);

                form.chkAutoPilot.Checked = false;
                Assert.False(Globals.AutoPilot);
            }
        }

        [Fact]
        public void AutoPilot_KeepsManualValuesAndShowsTheClockAsSet()
        {
            using (TestLeague league = new TestLeague())
            using (Scoreboard board = new Scoreboard(league.Folder))
            {
                // With manual scores and shots, the frame's 3 goals and 21 shots must not reach
                // the graphics, as checked below.
                Globals.AutoPilotManualScores = true;
                Globals.AutoPilotManualShotsOnGoal = true;
                using (FormMain form = startAutoPilot(league, board.Port))
                {
                    XPR xpr = (XPR)Globals.xpr;
                    Globals.ClockCountUp = true;

                    board.Write(Frames.Daktronics(12, 30, 0, 3));
                    // Counting up, the 12:30 remaining shows as 7:30, which is 20:00 minus 12:30.
                    pumpUntil(() => xpr.clock == "7:30");
                    Assert.Equal(new[] { 0, 0, 2 }, new[] { xpr.hscore, xpr.hshots, xpr.periodNum });
                    // The manual shots setting reaches the shared controller.
                    Assert.True(Globals.Controller.shotsManual);

                    Globals.ClockCountUp = false;
                    Globals.AutoPilotShowSec10 = false;
                    board.Write(Frames.Daktronics(0, 45, 7, 3));
                    // With tenths off and counting down, 0:45.7 shows as "0:45" rather than the
                    // "45.7" of the first test.
                    pumpUntil(() => xpr.clock == "0:45");
                }
            }
        }

        [Fact]
        public void AutoPilot_PortThatCantBeOpenedUnchecksTheBox()
        {
            using (TestLeague league = new TestLeague())
            {
                FormMain form = null;
                // The form is assigned inside the closure so it can still be checked and disposed
                // afterwards. The one closed box must be titled AutoPilot.
                Assert.Equal(new[] { "AutoPilot" }, TestLeague.CloseMessageBoxes(() => form = startAutoPilot(league, league.Folder + "missing")));

                Assert.False(form.chkAutoPilot.Checked);
                Assert.False(Globals.AutoPilot);
                form.Dispose();
            }
        }
    }
}
