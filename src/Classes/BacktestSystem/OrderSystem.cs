/*
 * Simulates order handling for a backtest against a stream of bid and ask quotes. MarketOrder puts
 * an order straight into the active list at the current quote, and PendingOrder puts it into the
 * pending list. Each Tick updates the quote and time, then moves pending orders to active when
 * their price is reached and active orders to closed when a stop loss or take profit is hit. The
 * three lists and the current quote are shared state, so orders placed before the first Tick are
 * checked against a quote of zero.
 */
using DalraTra.Classes.BacktestSystem.ValueObjects;
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.BacktestSystem {
    class OrderSystem {
        protected int _id = 0;
        protected double _bidLast;
        protected double _askLast;
        protected double _bid;
        protected double _ask;
        protected DateTime _currentTime;

        protected List<ObjOrder> _ordersPending = new List<ObjOrder>();
        protected List<ObjOrder> _ordersActive= new List<ObjOrder>();
        protected List<ObjOrder> _ordersClosed = new List<ObjOrder>();

        public OrderSystem() {
        }

        public void Reset() {
            this._id = 0;
            this._ordersPending.Clear();
            this._ordersActive.Clear();
            this._ordersClosed.Clear();
        }

        /// <summary>
        /// The previous bid and ask are kept before being overwritten, so the prior quote remains
        /// available. The orders are then checked against the new quote.
        /// </summary>
        public void Tick(double bid, double ask, DateTime time) {
            this._bidLast = this._bid;
            this._askLast = this._ask;
            this._bid = bid;
            this._ask = ask;
            // Building from the ticks keeps the instant but gives the copy an Unspecified Kind.
            this._currentTime = new DateTime(time.Ticks);
            CheckOrders();
        }

        /// <summary>
        /// Runs two passes per tick, fills first and exits second, so an order filled on this tick
        /// can also close on the same tick.
        /// </summary>
        void CheckOrders() {
            // Orders are collected here and removed after each loop, because removing inside the
            // index loop would skip the next element.
            List<ObjOrder> removeOrders = new List<ObjOrder>();
            
            for (int i=0; i<this._ordersPending.Count; i++) {
                ObjOrder order = this._ordersPending[i];
                switch (order.type) {
                    // Buy orders fill on the ask and sell orders on the bid; stops fill once price
                    // reaches or passes the level in the breakout direction, limits once it
                    // reaches or passes it from the other side. A BUY_STOP at 1.2000 fills when
                    // the ask becomes 1.2000 or higher, and the fill is recorded at the order
                    // price even if the quote gapped past it.
                    case "BUY_STOP":
                        if (this._ask >= order.price) {
                            order.Activate(order.price, this._currentTime);
                            this._ordersActive.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    case "BUY_LIMIT":
                        if (this._ask <= order.price ) {
                            order.Activate(order.price, this._currentTime);
                            this._ordersActive.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    case "SELL_STOP":
                        if (this._bid <= order.price ) {
                            order.Activate(order.price, this._currentTime);
                            this._ordersActive.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    case "SELL_LIMIT":
                        if (this._bid >= order.price) {
                            order.Activate(order.price, this._currentTime);
                            this._ordersActive.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    default:
                        break;
                }
            }

            for (int i=0; i<removeOrders.Count; i++) {
                this._ordersPending.Remove(removeOrders[i]);
            }
            removeOrders.Clear();

            // Longs close against the bid and shorts against the ask, and a level of zero means
            // none is set. Stop loss is tested first, so a tick past both levels closes at the
            // stop.
            for (int i = 0; i < this._ordersActive.Count; i++) {
                ObjOrder order = this._ordersActive[i];
                switch (order.type) {
                    case "BUY":
                    case "BUY_STOP":
                    case "BUY_LIMIT":
                        if ((this._bid <= order.sl) && (order.sl != 0)) {
                            // The close is recorded at the level itself: a long with sl 1.1950 and
                            // bid 1.1940 closes at 1.1950.
                            order.Close(order.sl, this._currentTime, true, false);
                            this._ordersClosed.Add(order);
                            removeOrders.Add(order);
                        }
                        else if ((this._bid >= order.tp) && (order.tp != 0)) {
                            order.Close(order.tp, this._currentTime, false, true);
                            this._ordersClosed.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    case "SELL":
                    case "SELL_STOP":
                    case "SELL_LIMIT":
                        if ((this._ask >= order.sl) && (order.sl != 0)) {
                            order.Close(order.sl, this._currentTime, true, false);
                            this._ordersClosed.Add(order);
                            removeOrders.Add(order);
                        }
                        else if ((this._ask <= order.tp) && (order.tp != 0)) {
                            order.Close(order.tp, this._currentTime, false, true);
                            this._ordersClosed.Add(order);
                            removeOrders.Add(order);
                        }
                        break;
                    default:
                        break;
                }
            }

            for (int i = 0; i < removeOrders.Count; i++) {
                this._ordersActive.Remove(removeOrders[i]);
            }
            removeOrders.Clear();
        }

        /// <summary>
        /// Returns false and adds nothing for an unknown type or a level on the wrong side of the
        /// entry quote; a BUY at ask 1.2000 accepts sl 1.1950 and tp 1.2100 but rejects sl 1.2050.
        /// </summary>
        public bool MarketOrder(string type, double sl, double tp) {
            switch (type) {
                case "BUY":
                    if (((sl == 0) || (sl < this._ask)) && ((tp == 0) || (tp > this._ask))) {
                        ObjOrder order = new ObjOrder(type, this._ask, sl, tp, this._currentTime);
                        this._ordersActive.Add(order);
                        return true;
                    }
                    break;
                case "SELL":
                    if (((sl == 0) || (sl > this._bid)) && ((tp == 0) || (tp < this._bid))) {
                        ObjOrder order = new ObjOrder(type, this._bid, sl, tp, this._currentTime);
                        this._ordersActive.Add(order);
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// The price must lie on the correct side of the current quote: with ask 1.2000, a BUY_STOP
        /// needs a price above 1.2000 and a BUY_LIMIT one below. The sl and tp levels are checked
        /// against the order price, not the quote.
        /// </summary>
        public bool PendingOrder(string type, double price, double sl, double tp) {
            switch (type) {
                case "BUY_STOP":
                    if (((sl == 0) || (sl < price)) && ((tp == 0) || (tp > price)) && (this._ask < price)) {
                        ObjOrder order = new ObjOrder(type, price, sl, tp, this._currentTime);
                        this._ordersPending.Add(order);
                        return true;
                    }
                    break;
                case "BUY_LIMIT":
                    if (((sl == 0) || (sl < price)) && ((tp == 0) || (tp > price)) && (this._ask > price)) {
                        ObjOrder order = new ObjOrder(type, price, sl, tp, this._currentTime);
                        this._ordersPending.Add(order);
                        return true;
                    }
                    break;
                case "SELL_STOP":
                    if (((sl == 0) || (sl > price)) && ((tp == 0) || (tp < price)) && (this._bid > price)) {
                        ObjOrder order = new ObjOrder(type, price, sl, tp, this._currentTime);
                        this._ordersPending.Add(order);
                        return true;
                    }
                    break;
                case "SELL_LIMIT":
                    if (((sl == 0) || (sl > price)) && ((tp == 0) || (tp < price)) && (this._bid < price)) {
                        ObjOrder order = new ObjOrder(type, price, sl, tp, this._currentTime);
                        this._ordersPending.Add(order);
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }
    }
}
