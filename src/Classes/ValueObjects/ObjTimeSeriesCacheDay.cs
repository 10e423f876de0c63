/*
 * Groups the bars cached for one date under that date.
 */
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTimeSeriesCacheDay
    {
        public DateTime date;
        public List<ObjTimeSeriesBar> bars = new List<ObjTimeSeriesBar>();
    }
}
