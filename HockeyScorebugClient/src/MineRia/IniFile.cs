using System;
using System.Collections.Generic;
using System.IO;

namespace MineRia
{
    /// <summary>
    /// An INI file of "[Section]" lines, each followed by its "Key=Value" lines. Sections and keys
    /// match whatever their case. Each write is saved to the file at once, so a later read, by
    /// this object or another, finds it.
    /// </summary>
    public class IniFile
    {
        private string m_strPath;

        public IniFile(string strPath)
        {
            m_strPath = strPath;
        }

        public string ReadValue(string strSection, string strKey, string strDefault)
        {
            int nInsert;
            List<string> lstLines = readLines();
            int nLine = findKey(lstLines, strSection, strKey, out nInsert);
            if (nLine < 0)
            {
                return strDefault;
            }
            string strLine = lstLines[nLine];
            return strLine.Substring(strLine.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Returns the stored value. A missing key is stored with the default, which is returned.
        /// </summary>
        public string ReadValueSaveIfMissing(string strSection, string strKey, string strDefault)
        {
            int nInsert;
            if (findKey(readLines(), strSection, strKey, out nInsert) < 0)
            {
                WriteValue(strSection, strKey, strDefault);
                return strDefault;
            }
            return ReadValue(strSection, strKey, strDefault);
        }

        /// <summary>
        /// A stored value that is not a number gives the default, and is left as it is.
        /// </summary>
        public int ReadValueSaveIfMissing(string strSection, string strKey, int nDefault)
        {
            int n;
            return Int32.TryParse(ReadValueSaveIfMissing(strSection, strKey, nDefault.ToString()), out n) ? n : nDefault;
        }

        public bool ReadValueSaveIfMissing(string strSection, string strKey, bool bDefault)
        {
            bool b;
            return Boolean.TryParse(ReadValueSaveIfMissing(strSection, strKey, bDefault.ToString()), out b) ? b : bDefault;
        }

        public void WriteValue(string strSection, string strKey, bool bValue)
        {
            WriteValue(strSection, strKey, bValue.ToString());
        }

        /// <summary>
        /// Replaces the key's line, or adds it at the end of its section. A missing section is
        /// added at the end of the file.
        /// </summary>
        public void WriteValue(string strSection, string strKey, string strValue)
        {
            int nInsert;
            List<string> lstLines = readLines();
            int nLine = findKey(lstLines, strSection, strKey, out nInsert);
            if (nLine >= 0)
            {
                lstLines[nLine] = strKey + "=" + strValue;
            }
            else
            {
                if (nInsert < 0)
                {
                    lstLines.Add("[" + strSection + "]");
                    nInsert = lstLines.Count;
                }
                lstLines.Insert(nInsert, strKey + "=" + strValue);
            }
            File.WriteAllLines(m_strPath, lstLines.ToArray());
        }

        private List<string> readLines()
        {
            List<string> lstLines = new List<string>();
            if (File.Exists(m_strPath))
            {
                lstLines.AddRange(File.ReadAllLines(m_strPath));
            }
            return lstLines;
        }

        /// <summary>
        /// Gives the key's line, or -1. nInsert is the line after the section's last entry, or -1
        /// when the section is missing.
        /// </summary>
        private int findKey(List<string> lstLines, string strSection, string strKey, out int nInsert)
        {
            nInsert = -1;
            bool bInSection = false;
            for (int i = 0; i < lstLines.Count; i++)
            {
                string strLine = lstLines[i].Trim();
                if (strLine.StartsWith("["))
                {
                    if (bInSection)
                    {
                        break;
                    }
                    bInSection = String.Compare(strLine, "[" + strSection + "]", true) == 0;
                    if (bInSection)
                    {
                        nInsert = i + 1;
                    }
                }
                else if (bInSection && strLine.Length > 0)
                {
                    int nEquals = strLine.IndexOf('=');
                    if (nEquals > 0 && String.Compare(strLine.Substring(0, nEquals).Trim(), strKey, true) == 0)
                    {
                        return i;
                    }
                    nInsert = i + 1;
                }
            }
            return -1;
        }
    }
}
