/*
 * Exercises the backtest order book and strategy objects directly, without the UI or the Model. A
 * subclass exposes OrderSystem's protected order lists so the effect of each tick can be checked.
 * Strategies are round-tripped through a temporary JSON file, and their actions through Clone and
 * Update.
 */
using DalraTra.Classes.BacktestSystem;
using DalraTra.Classes.BacktestSystem.ValueObjects;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Tests
{
    public class BacktestTests
    {
        /// <summary>
        /// Exposes the protected lists for assertions only and changes no behaviour.
        /// </summary>
        private class Orders : OrderSystem
        {
            public List<ObjOrder> pending => _ordersPending;
            public List<ObjOrder> active => _ordersActive;
            public List<ObjOrder> closed => _ordersClosed;
        }

        [Fact]
        public void PendingOrdersOnTheirSideOfTheQuoteTriggerOnTicksAndCloseAtTheirLevels()
        {
            var orders = new Orders();
            DateTime t = new DateTime(2024, 3, 4, 10, 0, 0);
            // The first tick sets the quote (bid 1.0998, ask 1.1000) before any order is placed.
            orders.Tick(1.0998, 1.1000, t);
            Assert.True(orders.PendingOrder("BUY_STOP", 1.1050, 1.1000, 1.1100));
            Assert.True(orders.PendingOrder("BUY_LIMIT", 1.0950, 0, 0));
            Assert.True(orders.PendingOrder("SELL_STOP", 1.0950, 0, 0));
            Assert.True(orders.PendingOrder("SELL_LIMIT", 1.1050, 0, 0));

            // Ask 1.1022 and bid 1.1020 reach no order's level, so all four orders stay pending.
            orders.Tick(1.1020, 1.1022, t.AddMinutes(1));
            Assert.Equal(4, orders.pending.Count);
            // Ask 1.1050 reaches the BUY_STOP, which opens at its own level. SELL_LIMIT at 1.1050
            // stays pending because the bid is 1.1048.
            orders.Tick(1.1048, 1.1050, t.AddMinutes(2));
            Assert.Equal(1.1050, Assert.Single(orders.active).openPrice);
            // Bid 1.1100 meets the take-profit of 1.1100, and the order closes at that level
            // rather than at the tick.
            orders.Tick(1.1100, 1.1102, t.AddMinutes(3));
            Assert.Equal(1.1100, Assert.Single(orders.closed).closePrice);

            orders.Reset();
            Assert.Empty(orders.active);
            Assert.Empty(orders.closed);
        }

        [Fact]
        public void StrategyKeepsLotMultiplierGroupsAndActionsCopyTheirProperties()
        {
            string file = Path.Combine(Path.GetTempPath(), "dalratra-strategy-" + Guid.NewGuid().ToString("N") + ".json");
            var strategy = new ObjStrategy(file);
            strategy.lotMultiplierGroups = 3;
            strategy.Save();
            Assert.Equal(3, new ObjStrategy(file).lotMultiplierGroups);
            File.Delete(file);

            var action = new ObjStrategyAction("TIME_AVERAGING");
            action.properties[0].value = 5;
            Assert.Equal(5, Assert.Single(action.Clone().properties).value);

            var loaded = new ObjStrategyAction("TIME_AVERAGING");
            loaded.properties[0].value = 7;
            loaded.properties.Add(new ObjStrategyActionProperty("Extra", "INT", 1));
            // Update takes values from loaded only for properties that action already has, so the
            // added "Extra" is not copied.
            action.Update(loaded);
            Assert.Equal(7, Assert.Single(action.properties).value);
        }
    }
}
