/*
 * Holds one symbol's cached time frames and finds a cached day by time-frame name and date.
 */
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTimeSeriesCacheSymbol
    {
        public string symbol;
        public List<ObjTimeSeriesCacheTimeFrame> tfs = new List<ObjTimeSeriesCacheTimeFrame>();

        /// <summary>
        /// Uses the first time frame with a matching name, and returns null if no name matches or
        /// that time frame lacks the day.
        /// </summary>
        public ObjTimeSeriesCacheDay GetDay(DateTime day, string tf)
        {
            ObjTimeSeriesCacheDay res = null;

            for(int i=0; i < tfs.Count; i++)
            {
                if(tfs[i].name == tf)
                {
                    res = tfs[i].GetDay(day);
                    break;
                }
            }

            return res;
        }
    }
}
