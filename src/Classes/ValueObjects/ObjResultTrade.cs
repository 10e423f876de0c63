/*
 * Holds one trade record: a time, a type string, an order number, a size, open and close figures,
 * and stop-loss and take-profit levels. Each property is a plain get/set over its own backing
 * field, with no checks or derived values. Only System is imported, for DateTime.
 */
using System;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjResultTrade
    {
        /// <summary>
        /// Until assigned, time is default(DateTime), type is null and every number is 0, so an
        /// unfilled record reads as zeros.
        /// </summary>
        DateTime _time;
        string _type;
        int _order;
        double _size;
        double _open;
        double _close;
        double _stopLoss;
        double _takeProfit;

        public DateTime time
        {
            get => _time;
            set => _time = value;
        }

        public string type
        {
            get => _type;
            set => _type = value;
        }

        public int order
        {
            get => _order;
            set => _order = value;
        }

        public double size
        {
            get => _size;
            set => _size = value;
        }

        public double open
        {
            get => _open;
            set => _open = value;
        }

        public double close
        {
            get => _close;
            set => _close = value;
        }

        public double stopLoss
        {
            get => _stopLoss;
            set => _stopLoss = value;
        }

        public double takeProfit
        {
            get => _takeProfit;
            set => _takeProfit = value;
        }
    }
}
