/*
 * Stores one price bar, with its time, open, close, high, low and bid and ask volumes, and adds
 * read-only string versions of each value for display. The string properties format the stored
 * fields on every read, so they reflect the current values.
 */
using System;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTimeSeriesBar
    {
        private DateTime _time;
        private double _open;
        private double _close;
        private double _high;
        private double _low;
        private double _bidVolume;
        private double _askVolume;

        public DateTime Time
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

        public string TimeStr
        {
            get
            {             
                // Gives a two-digit day, month and year and a 24-hour time; the "/" is replaced by
                // the current culture's date separator.
                return _time.ToString("dd/MM/yy HH:mm");
            }
        }

        public double Open
        {
            get
            {
                return _open;
            }

            set
            {
                _open = value;
            }
        }

        public string OpenStr
        {
            get
            {          
                // Rounds to five decimals using the current culture's decimal separator, so
                // 1.234567 becomes "1.23457" and 2 becomes "2.00000".
                return _open.ToString("0.00000");
            }
        }

        public double Close
        {
            get
            {
                return _close;
            }

            set
            {
                _close = value;
            }
             
        }

        public string CloseStr
        {
            get
            {
                return _close.ToString("0.00000");
            }

        }

        public double High
        {
            get
            {
                return _high;
            }

            set
            {
                _high = value;
            }
        }

        public string HighStr
        {
            get
            {
                return _high.ToString("0.00000");
            }
        }

        public double Low
        {
            get
            {
                return _low;
            }

            set
            {
                _low = value;
            }
        }

        public string LowStr
        {
            get
            {
                return _low.ToString("0.00000");
            }
                        
        }

        public double BidVolume
        {
            get
            {
                return _bidVolume;
            }

            set
            {
                _bidVolume = value;
            }
        }

        public string BidVolumeStr
        {
            get
            {
                // Volumes use three decimals, so 2.5 becomes "2.500".
                return _bidVolume.ToString("0.000");
            }
        }

        public double AskVolume
        {
            get
            {
                return _askVolume;
            }

            set
            {
                _askVolume = value;
            }
        }

        public string AskVolumeStr
        {
            get
            {
                return _askVolume.ToString("0.000");
            }
        }

        /// <summary>
        /// Assigns through the property setters, which store each value unchanged.
        /// </summary>
        public ObjTimeSeriesBar(DateTime time, double open, double close, double high, double low, double bidVolume, double askVolume)
        {
            this.Time = time;
            this.Open = open;
            this.Close = close;
            this.High = high;
            this.Low = low;
            this.BidVolume = bidVolume;
            this.AskVolume = askVolume;
        }   
    }
}
