namespace HockeyRemote
{
    /// <summary>
    /// The score bug graphics as the client drives them: the remote graphics server over .NET
    /// Remoting, or the local MineRia.XPR when the client works offline. Each member is as XPR
    /// has it.
    /// </summary>
    public interface IHockeyRemote
    {
        bool Open(int nVersion, string strClientID, ref string strErrMsg);
        bool Close(string strClientID);

        void BugOn(bool bWait);
        void BugOff();
        void Refresh(bool bWait);

        string league { get; set; }
        string leagueLogo { get; set; }
        bool animateOff { get; set; }
        bool clockCountUp { get; set; }

        string vteam { get; set; }
        string vteamFull { get; set; }
        string vteamCity { get; set; }
        string vteamName { get; set; }
        string hteam { get; set; }
        string hteamFull { get; set; }
        string hteamCity { get; set; }
        string hteamName { get; set; }

        int vscore { get; set; }
        int hscore { get; set; }
        int periodNum { get; set; }
        int vshots { get; set; }
        int hshots { get; set; }
        string clock { get; set; }

        int vPen1 { get; set; }
        int vPen2 { get; set; }
        int hPen1 { get; set; }
        int hPen2 { get; set; }
        string vPen1Player { get; set; }
        string vPen2Player { get; set; }
        string hPen1Player { get; set; }
        string hPen2Player { get; set; }
    }
}
