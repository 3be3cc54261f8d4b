namespace HockeyScorebugClient
{
    /// <summary>
    /// Extend GenericDatafeed so it inherits the class properly
    /// </summary>
    public class GenericDatafeed : Datafeed
    {
        /// <summary>
        /// The league name is passed to the base Datafeed unchanged, so one class serves any league
        /// chosen by name.
        /// </summary>
        public GenericDatafeed(string strLeague) : base(strLeague)
        {
        }
    }
}
