/*
 * Holds the state of an optimisation run: a job with its status, task list, position and lock
 * object. Each task carries its own parameter set, result, profit, price data and account settings
 * such as balance, margin and commission.
 */
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjMT4OptimisationJob
    {
        public string status = "";
        public List<ObjMT4OptimisationTask> tasks = new List<ObjMT4OptimisationTask>();
        /// <summary>
        /// Starts at -1, one below the first valid index into tasks.
        /// </summary>
        public int pos = -1;
        public object objLock = new object();
    }

    public class ObjMT4OptimisationTask
    {
        public int id;
        public List<ObjParameter> parameters;
        public bool done = false;
        public ObjMT4Result result;
        public double profit = 0;
        public bool evoSearch = false;
        public List<ObjTimeSeriesBar> priceData;

        public double tickValue;
        public double accountBalance = 0;
        public int accountMargin = 0;
        public int commission = 0;
        public DateTime endDate;

        /// <summary>
        /// Replaces any earlier list with a new one holding each setting's Clone() in the same
        /// order; a null settings list throws at settings.Count.
        /// </summary>
        public void SetParameters(List<ObjParameter> settings)
        {
            this.parameters = new List<ObjParameter>();
            for (int a = 0; a < settings.Count; a++) {
                this.parameters.Add(settings[a].Clone());
            }
        }

        public string status = "";
        public bool good = true;
        public string html = "";


    }
}
