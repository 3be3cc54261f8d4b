/*
 * Checks the frame decoder on its own, with no window or port. Each test picks a controller by
 * name, feeds it byte arrays from Frames, and reads the decoded fields, the dirty flags and
 * errMsg. The dirty flags mark which fields changed since the last frame. Decode keeps unfinished
 * bytes between calls, so several tests pass partial frames, or an empty array to finish a frame
 * that is already buffered.
 */
using System;
using System.Linq;
using MineRia;
using Xunit;

namespace HockeyScorebug.Tests
{
    public class ControllerTests
    {
        static HockeyController controllerFor(string strController)
        {
            HockeyController hc = new HockeyController();
            hc.SetController(strController);
            return hc;
        }

        [Theory]
        [InlineData("Daktronics")]
        [InlineData("OES")]
        [InlineData("OES2")]
        [InlineData("OES3")]
        [InlineData("Whiteway")]
        [InlineData("WhitewayDetroit")]
        public void Decode_ReadsEachControllersFrame(string strController)
        {
            HockeyController hc = controllerFor(strController);

            // errMsg is passed as the failure message, so a refused frame shows why it was
            // refused.
            Assert.True(hc.Decode(Frames.For(strController, 12, 30, 0)), hc.errMsg);

            Assert.Equal(new[] { 3, 2, 2, 21, 18, 12, 30 }, new[] { hc.hscore, hc.vscore, hc.period, hc.hshots, hc.vshots, hc.minutes, hc.seconds });
            Assert.Equal("17", hc.ppH1Player);
            // The 1:30 penalty is split into minutes 1 and seconds 30. The blank slots decode as
            // 0.
            Assert.Equal(new[] { 1, 30, 0, 0, 0, 0 }, new[] { hc.ppH1Min, hc.ppH1Sec, hc.ppH2Min, hc.ppV1Min, hc.ppV1Sec, hc.ppV2Sec });
            Assert.True(hc.hscoreDirty && hc.vscoreDirty && hc.clockDirty && hc.ppH1Dirty && hc.ppH1PlayerDirty);
            // The blank visitor penalty equals the starting value, so it is not marked as changed.
            Assert.False(hc.ppV1Dirty || hc.ppV1PlayerDirty);

            // The same frame again changes nothing, so nothing is dirty.
            Assert.True(hc.Decode(Frames.For(strController, 12, 30, 0)));
            Assert.False(hc.hscoreDirty || hc.clockDirty || hc.periodDirty || hc.ppH1Dirty);
        }

        [Theory]
        [InlineData("Daktronics")]
        [InlineData("OES")]
        [InlineData("OES2")]
        [InlineData("Whiteway")]
        public void Decode_UnderAMinuteReadsTenths(string strController)
        {
            HockeyController hc = controllerFor(strController);

            // Tenths come through under a minute: 0:45.7 gives 7 in seconds10.
            Assert.True(hc.Decode(Frames.For(strController, 0, 45, 7)), hc.errMsg);

            Assert.Equal(new[] { 0, 45, 7 }, new[] { hc.minutes, hc.seconds, hc.seconds10 });
        }

        [Fact]
        public void Decode_JoinsASplitFrameAndSkipsJunkBeforeTheStartByte()
        {
            HockeyController hc = controllerFor("Daktronics");
            byte[] frame = Frames.Daktronics(12, 30, 0, 3);
            // The 4 is the text frame's end byte, so even a stray end marker before the start byte
            // 1 is dropped.
            byte[] junk = { (byte)'x', (byte)'y', 4 };

            // Thirty of the 52 bytes are not a whole frame, so the call returns false and keeps
            // them for the next call.
            Assert.False(hc.Decode(junk.Concat(frame.Take(30)).ToArray()));
            Assert.True(hc.Decode(frame.Skip(30).ToArray()));
            Assert.Equal(3, hc.hscore);

            // Two frames in one read come out one a call.
            hc.Decode(Frames.Daktronics(12, 29, 0, 4).Concat(Frames.Daktronics(12, 28, 0, 5)).ToArray());
            Assert.Equal(4, hc.hscore);
            Assert.True(hc.Decode(new byte[0]));
            Assert.Equal(5, hc.hscore);
            Assert.False(hc.Decode(new byte[0]));
        }

        [Fact]
        public void Decode_FrameWithABadFieldIsRefused()
        {
            HockeyController hc = controllerFor("Daktronics");
            byte[] frame = Frames.Daktronics(12, 30, 0, 3);
            // Index 23 is the first digit of the penalty minutes in "1701:30", which is written at
            // 21.
            frame[23] = (byte)'x';

            Assert.False(hc.Decode(frame));
            Assert.NotEqual(String.Empty, hc.errMsg);

            // The refused frame is not kept, so the next good one decodes on its own.
            Assert.True(hc.Decode(Frames.Daktronics(12, 29, 0, 4)), hc.errMsg);
            Assert.Equal(4, hc.hscore);
        }

        [Theory]
        [InlineData("Daktronics")]
        [InlineData("Whiteway")]
        public void Decode_FrameThatLostAByteGivesWayToTheNext(string strController)
        {
            HockeyController hc = controllerFor(strController);
            byte[] damaged = Frames.For(strController, 12, 30, 0);
            // Dropping index 5 leaves the first frame one byte short, so its end no longer lines
            // up.
            damaged = damaged.Take(5).Concat(damaged.Skip(6)).ToArray();

            Assert.False(hc.Decode(damaged.Concat(Frames.For(strController, 12, 29, 0)).ToArray()));
            // Once the damaged frame is given up, the buffered second frame decodes with its 29
            // seconds.
            Assert.True(hc.Decode(new byte[0]), hc.errMsg);
            Assert.Equal(29, hc.seconds);
        }

        [Fact]
        public void Decode_ManualShotsAndPeriodAreLeftAlone()
        {
            HockeyController hc = controllerFor("Whiteway");
            hc.shotsManual = true;
            hc.periodManual = true;

            Assert.True(hc.Decode(Frames.Whiteway(false, 12, 30, 0, 3)));

            // The score still updates, while shots and period stay at 0 with no dirty flag.
            Assert.Equal(new[] { 3, 0, 0, 0 }, new[] { hc.hscore, hc.hshots, hc.vshots, hc.period });
            Assert.False(hc.hshotsDirty || hc.periodDirty);
        }

        [Fact]
        public void Decode_DaktronicsOvertimeIsPeriodFour()
        {
            HockeyController hc = controllerFor("Daktronics");
            byte[] frame = Frames.Daktronics(5, 0, 0, 3);
            // Indices 19 and 20 hold the period digits "02". Writing "OT" there decodes as period
            // 4.
            frame[19] = (byte)'O';
            frame[20] = (byte)'T';

            Assert.True(hc.Decode(frame));
            Assert.Equal(4, hc.period);
        }

        [Fact]
        public void Decode_WhitewayBlankPenaltyClearsIt()
        {
            HockeyController hc = controllerFor("Whiteway");
            hc.Decode(Frames.Whiteway(false, 12, 30, 0, 3));
            byte[] frame = Frames.Whiteway(false, 12, 29, 0, 3);
            // Bytes 12 and 13 are the home penalty's minutes and seconds. 255 rotated is still
            // 255, so writing it after encoding still means blank.
            frame[12] = frame[13] = 255;

            Assert.True(hc.Decode(frame));

            Assert.Equal(new[] { 0, 0 }, new[] { hc.ppH1Min, hc.ppH1Sec });
            Assert.True(hc.ppH1Dirty);
            // Only the time is cleared; the player number from the earlier frame stays.
            Assert.Equal("17", hc.ppH1Player);
        }

        [Fact]
        public void Controllers_ListedAndChosenByName()
        {
            HockeyController hc = new HockeyController();
            Assert.Equal(HockeyController.ControllerType.Whiteway, hc.controllerType);

            foreach (string strController in hc.EnumControllers())
            {
                hc.SetController(strController);
                Assert.Equal(strController, hc.controllerType.ToString());
            }
            // EnumControllers gives six names, and SetController maps each one back to the enum
            // member of that name.
            Assert.Equal(6, hc.EnumControllers().Count);

            hc.SetController("Unknown");
            // An unknown name selects the Detroit variant.
            Assert.Equal(HockeyController.ControllerType.WhitewayDetroit, hc.controllerType);
        }

        [Fact]
        public void VerboseLog_KeepsMessagesUntilCleared()
        {
            HockeyController hc = controllerFor("Daktronics");
            hc.Decode(Frames.Daktronics(12, 30, 0, 3));
            // With VerboseLog off, decoding logs nothing.
            Assert.Empty(hc.GetMessages(false));

            hc.VerboseLog = true;
            hc.Decode(Frames.Daktronics(12, 30, 0, 4));

            // Passing true returns the messages and clears them, as the empty list afterwards
            // shows.
            var lstMsgs = hc.GetMessages(true);
            Assert.Contains(lstMsgs, s => s.StartsWith("DAK[") && s.EndsWith("]: HScore=4"));
            Assert.Contains(lstMsgs, s => s.Contains("Done - Clearing"));
            Assert.Empty(hc.GetMessages(false));
        }
    }
}
