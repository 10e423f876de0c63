/*
 * Holds the cached days of one named time frame and finds a day by date.
 */
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTimeSeriesCacheTimeFrame
    {
        public string name;
        public List<ObjTimeSeriesCacheDay> days = new List<ObjTimeSeriesCacheDay>();

        public ObjTimeSeriesCacheDay GetDay(DateTime day)
        {
            ObjTimeSeriesCacheDay res = null;

            for(int i=0; i < days.Count; i++)
            {
                // Compares only year, month and day, so any time of day on either side still
                // matches; the first match wins, and no match gives null.
                if (days[i].date.Year == day.Year && days[i].date.Month == day.Month && days[i].date.Day == day.Day)
                {
                    res = days[i];
                    break;
                }                    
            }

            return res;
        }
    }
}
