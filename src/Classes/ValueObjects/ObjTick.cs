/*
 * Holds one tick, a time with its ask and bid prices, exposed as read-write properties.
 */
using System;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTick
    {
        /// <summary>
        /// The fields are protected, so derived classes can set them without going through the
        /// properties.
        /// </summary>
        protected DateTime _time;
        protected double _ask;
        protected double _bid;

        public DateTime time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }

        public double ask
        {
            get
            {
                return _ask;
            }
            set
            {
                _ask = value;
            }
        }

        public double bid
        {
            get
            {
                return _bid;
            }
            set
            {
                _bid = value;
            }
        }

        /// <summary>
        /// Writes the fields directly; no check relates ask to bid.
        /// </summary>
        public ObjTick(DateTime time, double ask, double bid)
        {
            _time = time;
            _ask = ask;
            _bid = bid;
        }
    }
}
