/*
 * Holds one order's state through its life. The constructor sets the type, requested price, levels
 * and creation time, Activate records the fill, and Close records the exit and which level
 * triggered it. Fields change only through these three methods, and just type, levels and prices
 * are readable through properties.
 */
using System;

namespace DalraTra.Classes.BacktestSystem.ValueObjects {
    class ObjOrder {
        protected int _id;
        protected string _type;
        protected bool _activated;
        protected bool _closed;
        protected double _tp;
        protected bool _tpClose;
        protected double _sl;
        protected bool _slClose;
        protected double _price;
        protected double _openPrice;
        protected DateTime _createdTime;
        protected DateTime _openTime;
        protected double _closePrice;
        protected DateTime _closeTime;

        public string type {  get => _type; }
        public double tp {  get => _tp; }
        public double sl {  get => _sl; }
        public double price {  get => _price; }
        public double openPrice {  get => _openPrice; }
        public double closePrice {  get => _closePrice; }

        public ObjOrder(string type, double price, double sl, double tp, DateTime createdTime) {
            this._type = type;
            this._price = price;
            this._sl = sl;
            this._tp = tp;
            this._createdTime = createdTime;
        }

        /// <summary>
        /// No check is made on the current state, so a second call overwrites the open price and
        /// time.
        /// </summary>
        public void Activate(double openPrice, DateTime openTime) {
            this._openPrice = openPrice;
            this._openTime = openTime;
            this._activated = true;
        }

        /// <summary>
        /// slClose and tpClose record which level closed the order; OrderSystem passes true for
        /// exactly one of them.
        /// </summary>
        public void Close(double closePrice, DateTime closeTime, bool slClose, bool tpClose) {
            this._closePrice = closePrice;
            this._closeTime = closeTime;
            this._closed = true;
            this._slClose = slClose;
            this._tpClose = tpClose;
        }
    }    
}
