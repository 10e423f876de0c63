/*
 * Stores the run mode passed to the constructor and keeps private slots for an array of tick
 * prices, a list of time-series bars and an order system that each Backtest creates for itself
 * when constructed.
 */
using DalraTra.Classes.BacktestSystem.ValueObjects;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Model;
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;

namespace DalraTra.Classes.BacktestSystem
{
    public class Backtest
    {
        #region Private Members
        private double[] _ticks;
        private List<ObjTimeSeriesBar> _bars;
        private string _mode;
        private OrderSystem _orderSystem = new OrderSystem();

        #endregion

        #region Constructor
        public Backtest(string mode)
        {
            _mode = mode;
        }
        #endregion

    }
}
