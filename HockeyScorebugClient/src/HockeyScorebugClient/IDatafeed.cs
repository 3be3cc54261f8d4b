using System.Data;

namespace HockeyScorebugClient
{
    /// <summary>
    /// A league's stats database as the client uses it through Globals.Datafeed. Each member is as
    /// Datafeed has it.
    /// </summary>
    public interface IDatafeed
    {
        DataTable PlayerStats { get; }
        DataTable GoalieStats { get; }
        DataTable Standings { get; }

        bool UpdateDatabase();
        bool UpdateDatabaseXml();

        bool UpdatePlayerStats(ref string strErrorMsg);
        bool UpdateGoalieStats(ref string strErrorMsg);
        bool UpdateStandings(ref string strErrorMsg);
        bool StandingsChanged();
        void AcceptStandingsChanges();

        string PlayerStatsTitleForField(string strDbField);
        string GoalieStatsTitleForField(string strDbField);
        string StandingsTitleForField(string strDbField);
    }
}
