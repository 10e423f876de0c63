using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers.ValueObjects
{
    /// <summary>
    /// Holds the state for one timeframe while bars are loaded; the running high, low, open, close
    /// and volume totals start at zero and are reset only by replacing the object, since ClearData
    /// empties just the bar list.
    /// </summary>
    public class LoadTimeSeriesItem
    {
        public int tf;	                              //Timeframe
        public List<ObjTimeSeriesBar> data = new();   //Time series data
        public double high = 0;		                  //Highest value
        public double low = 0;			              //Lowest value
        public double open = 0;			              //The period open
        public double close = 0;		              //The period close
        public double askVolTot = 0;	              //Total ask volume		
        public double bidVolTot = 0;	              //Total bid volume
        public ObjTimeSeriesBar? lastBar = null;
        public DateTime barTime = new();
        public bool fileStart = false;
        public bool hasTicks = false;
        public bool H1AddedBar = false;

        public LoadTimeSeriesItem(int tf)
        {
            this.tf = tf;
        }

        public void ClearData()
        {
            data.Clear();
        }

        // A monthly bar (43200 minutes) ends on the same day of the next month, not 30 days on.
        public DateTime NextBarTime()
        {
            return tf == TimeFrameTypes.MN ? barTime.AddMonths(1) : barTime.AddMinutes(tf);
        }
    }
}
