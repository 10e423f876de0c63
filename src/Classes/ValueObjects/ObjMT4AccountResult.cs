/*
 * Holds one account snapshot (time, balance, drawdown and equity drawdown) and converts it to and
 * from a JSON-friendly shape. GetSaveObject and Load use the same four keys, with time stored as
 * ticks. Neither includes id, so id only carries over through Clone.
 */
using DalraTra.Classes.Utils;
using System;
using System.Dynamic;
using System.Text.Json;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjMT4AccountResult
    {
        int _id;
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        DateTime _time;
        public DateTime time {
            get { return _time; }
            set { _time = value; }
        }

        double _balance;
        public double balance {
            get { return _balance; }
            set { _balance = value; }
        }

        double _drawDown;
        public double drawDown {
            get { return _drawDown; }
            set { _drawDown = value; }
        }

        double _equityDrawDown;
        public double equityDrawDown {
            get { return _equityDrawDown; }
            set { _equityDrawDown = value; }
        }

        public dynamic GetSaveObject()
        {
            dynamic obj = new ExpandoObject();
            // Ticks are 100-nanosecond units counted from 0001-01-01, so one second after that
            // moment is 10,000,000; a long keeps full precision as a number.
            obj.time = this.time.Ticks;
            obj.balance = this.balance;
            obj.drawDown = this.drawDown;
            obj.equityDrawDown = this.equityDrawDown;
            return obj;
        }

        public void Load(JsonElement json)
        {
            // A DateTime rebuilt from ticks has DateTimeKind.Unspecified, so any UTC or local kind
            // on the saved time is lost.
            this.time = new DateTime(GeneralUtils.GetJsonLong(json, "time"));
            this.balance = GeneralUtils.GetJsonDouble(json, "balance");
            this.drawDown = GeneralUtils.GetJsonDouble(json, "drawDown");
            this.equityDrawDown = GeneralUtils.GetJsonDouble(json, "equityDrawDown");
        }

        /// <summary>
        /// Every field is a value type, so the copy shares no state with this instance.
        /// </summary>
        public ObjMT4AccountResult Clone()
        {
            ObjMT4AccountResult obj = new ObjMT4AccountResult();
            obj.id = id;
            obj.time = this.time;
            obj.balance = this.balance;
            obj.drawDown = this.drawDown;
            obj.equityDrawDown = this.equityDrawDown;

            return obj;
        }
    }
}
