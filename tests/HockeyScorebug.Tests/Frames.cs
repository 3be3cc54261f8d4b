/*
 * Builds controller frames byte by byte for the decoder and port tests. Every frame carries the
 * same game values, so one set of assertions fits every controller. For picks a builder by
 * controller name. The text frames start as spaces and are filled with put, while the binary frame
 * is built from numbers and then bit-rotated.
 */
using System.Text;

namespace HockeyScorebug.Tests
{
    /// <summary>
    /// Scoreboard controller frames, built as each controller sends them: home 3, visitor 2,
    /// period 2, home shots 21, visitor shots 18, the clock at m:s.t and a home penalty of 1:30 to
    /// number 17; the other penalty slots blank.
    /// </summary>
    public static class Frames
    {
        public static byte[] For(string strController, int nMin, int nSec, int nTenths)
        {
            // Two of the names share one builder and differ only in length. Any other name,
            // unknown ones included, gets the 28-byte binary frame, with the Detroit layout only
            // for that name.
            switch (strController)
            {
                case "Daktronics": return Daktronics(nMin, nSec, nTenths, 3);
                case "OES": return Oes(45, nMin, nSec, nTenths);
                case "OES3": return Oes(55, nMin, nSec, nTenths);
                case "OES2": return Oes2(nMin, nSec, nTenths);
            }
            return Whiteway(strController == "WhitewayDetroit", nMin, nSec, nTenths, 3);
        }

        public static byte[] Daktronics(int nMin, int nSec, int nTenths, int nHScore)
        {
            // 52 characters: start byte 1 at index 0, end byte 4 at 51, and the fields at fixed
            // offsets.
            char[] f = new string(' ', 52).ToCharArray();
            f[0] = (char)1;
            f[51] = (char)4;
            // 12:30.0 fills indices 1 to 7.
            put(f, 1, nMin.ToString("00") + ":" + nSec.ToString("00") + "." + nTenths);
            put(f, 9, nHScore.ToString("00") + "02");
            // Home shots, visitor shots and period, 21, 18 and 02, fill indices 15 to 20.
            put(f, 15, "2118" + "02");
            // Player 17, then penalty 01:30, fill indices 21 to 27.
            put(f, 21, "1701:30");
            return Encoding.ASCII.GetBytes(f);
        }

        /// <summary>
        /// OES, and OES3 with its 55 bytes. Some digits carry an extra 128, which the decoder
        /// takes off.
        /// </summary>
        static byte[] Oes(int nLength, int nMin, int nSec, int nTenths)
        {
            byte[] f = blank(nLength);
            f[0] = 2;
            f[1] = (byte)'t';
            // The CR end byte sits at index 44 for both lengths.
            f[44] = 13;
            oesClock(f, nMin, nSec, nTenths);
            f[6] = (byte)'2';
            // Home 03, then visitor 02.
            put(f, 7, "0302");
            put(f, 18, "2118");
            // Player 17 and penalty minute 1. The seconds 30 follow at 25 and 26, with 128 added
            // to the first digit.
            put(f, 22, "171");
            f[25] = (byte)('3' + 128);
            f[26] = (byte)'0';
            f[29] = f[34] = f[39] = (byte)':';
            return f;
        }

        static byte[] Oes2(int nMin, int nSec, int nTenths)
        {
            byte[] f = blank(55);
            f[0] = 2;
            f[1] = (byte)'t';
            f[54] = 13;
            oesClock(f, nMin, nSec, nTenths);
            f[6] = (byte)'2';
            put(f, 7, "0302");
            put(f, 16, "21");
            put(f, 35, "18");
            // Fields sit at other offsets than in Oes: shots at 16 and 35, player at 18, and
            // penalty 1:30 at 20 to 22.
            put(f, 18, "17");
            f[20] = (byte)('1' + 128);
            f[21] = (byte)('3' + 128);
            f[22] = (byte)'0';
            f[25] = f[39] = f[44] = (byte)':';
            return f;
        }

        static void oesClock(byte[] f, int nMin, int nSec, int nTenths)
        {
            // Under a minute the clock is ss, then tenths with 128 added, then ':'. So 0:45.7
            // gives "45", '7'+128, ':'.
            if (nMin == 0)
            {
                put(f, 2, nSec.ToString("00"));
                f[4] = (byte)('0' + nTenths + 128);
                f[5] = (byte)':';
            }
            else
            {
                string strClock = nMin.ToString("00") + nSec.ToString("00");
                put(f, 2, strClock);
                // With minutes, mmss fills indices 2 to 5 and the two middle digits carry 128. So
                // 12:30 gives '1', '2'+128, '3'+128, '0'.
                f[3] += 128;
                f[4] += 128;
            }
        }

        /// <summary>
        /// Whiteway sends binary values, 255 for blank, with each byte's bits rotated. Detroit's
        /// board has the home and visitor fields the other way round.
        /// </summary>
        public static byte[] Whiteway(bool bDetroit, int nMin, int nSec, int nTenths, int nHScore)
        {
            byte[] f = new byte[28];
            // Every field not set below stays 255, the blank value.
            for (int i = 0; i < f.Length; i++) f[i] = 255;
            f[0] = 170;
            f[1] = 23;
            f[2] = 2;
            f[27] = 171;
            f[3] = (byte)nMin;
            f[4] = (byte)nSec;
            f[5] = (byte)nTenths;
            // Detroit swaps the home and visitor score and shots bytes, and moves the home penalty
            // from index 11 to 17.
            f[bDetroit ? 7 : 6] = (byte)nHScore;
            f[bDetroit ? 6 : 7] = 2;
            f[8] = 2;
            f[bDetroit ? 10 : 9] = 21;
            f[bDetroit ? 9 : 10] = 18;
            int nHome = bDetroit ? 17 : 11;
            f[nHome] = 17;
            f[nHome + 1] = 1;
            f[nHome + 2] = 30;
            for (int i = 0; i < f.Length; i++)
            {
                // Rotates each byte left by 3 bits within 8: 30 becomes 240, and 255 stays 255.
                f[i] = (byte)((f[i] >> 5) | (f[i] << 3));
            }
            return f;
        }

        static byte[] blank(int nLength)
        {
            return Encoding.ASCII.GetBytes(new string(' ', nLength));
        }

        static void put(char[] f, int nAt, string strText)
        {
            strText.CopyTo(0, f, nAt, strText.Length);
        }

        static void put(byte[] f, int nAt, string strText)
        {
            // Encodes straight into the array at nAt, overwriting the spaces there.
            Encoding.ASCII.GetBytes(strText, 0, strText.Length, f, nAt);
        }
    }
}
