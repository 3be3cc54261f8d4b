using System;
using System.IO;

namespace MineRia
{
    public class Utilities
    {
        /// <summary>
        /// The program's machine-wide data folder under the common application data folder, made
        /// when missing. It has no separator at its end.
        /// </summary>
        public static string BaseCommonAppPath()
        {
            string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HockeyScorebugClient");
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            return strPath;
        }

        /// <summary>
        /// The ordinal of a number: 1 gives "1st", 2 "2nd", 3 "3rd", 4 "4th", 11 "11th", 22 "22nd".
        /// </summary>
        public static string ThIt(int n)
        {
            string strSuffix = "th";
            if ((n % 100) < 11 || (n % 100) > 13)
            {
                switch (n % 10)
                {
                    case 1: strSuffix = "st"; break;
                    case 2: strSuffix = "nd"; break;
                    case 3: strSuffix = "rd"; break;
                }
            }
            return n.ToString() + strSuffix;
        }
    }
}
