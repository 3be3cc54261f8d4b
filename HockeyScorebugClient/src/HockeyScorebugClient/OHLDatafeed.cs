/*
 * Datafeed fixed to the "OHL" league, adding nothing else to the base.
 */
namespace HockeyScorebugClient
{
    public class OHLDatafeed : Datafeed
    {
        public OHLDatafeed() : base("OHL")
        {
        }
    }
}
