/*
 * Checks the figures recalculated from MT4 strategy-tester reports built as HTML in the test. Calc
 * parses a report string and recalculates it over hand-made bars up to the last bar. Load writes
 * the report to a file, runs HelperLoadMT4Report, which fetches its own prices, and waits for its
 * complete flag. Expected values are worked out by hand from points, lot size, commission and bar
 * extremes.
 */
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class MT4ReportsTests
    {
        private readonly ModelFixture _fixture;

        public MT4ReportsTests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>An MT4 strategy-tester report: header rows, then one row per trade event.</summary>
        private static string Report(string symbol, params string[] rows)
        {
            // Commas in each row string become cell breaks and each row gets a 1-based number, so
            // a row reads number, time, type, order, size, price, two price cells and, on closes,
            // profit and balance.
            return "<table><tr><td>Symbol</td><td>" + symbol + " (test)</td></tr><tr><td>Period</td><td>5 Minutes (M5)</td></tr>"
                + "<tr><td>Initial deposit</td><td>10000.00</td></tr>"
                + string.Concat(rows.Select((r, i) => "<tr><td>" + (i + 1) + "</td><td>" + r.Replace(",", "</td><td>") + "</td></tr>")) + "</table>";
        }

        private static HelperLoadMT4Report Load(string html)
        {
            // A fresh file is written for each call; the loader signals through complete, which is
            // polled for up to 120.
            string file = Path.Combine(ModelFixture.Home, Guid.NewGuid().ToString("N") + ".htm");
            File.WriteAllText(file, html);
            HelperLoadMT4Report helper = new HelperLoadMT4Report();
            helper.Execute(file);
            ModelFixture.WaitFor(() => helper.complete, 120);
            return helper;
        }

        /// <summary>Parses the report and recalculates it over the bars as the report loader does.</summary>
        private static ObjMT4Result Calc(string html, int commission, params ObjTimeSeriesBar[] bars)
        {
            ObjMT4Result r = GeneralUtils.GetResultsFromReportString(html, null);
            // A point is worth 1, commission 500 gives the 5.00 a lot used in the expected
            // figures, and the run ends at the last bar's time.
            r.CalcResult(bars.ToList(), 1, r.initialBalance, 500, commission, bars.Last().Time);
            return r;
        }

        private static ObjTimeSeriesBar Bar(string time, double price)
        {
            // Open, high, low and close all equal price, so a bar's extremes are that one price.
            return new ObjTimeSeriesBar(DateTime.ParseExact(time, "yyyy.MM.dd HH:mm", null), price, price, price, price, 0, 0);
        }

        [Fact]
        public void FiguresOfKnownTrades()
        {
            // 1.00 lot, commission 5.00 a lot, a point 1.00: +195 (long), -305 (short), +495
            // (long). The first buy dips 500 points at 10:10 while the balance peak is 10000.
            string html = Report("EURUSD",
                "2026.12.08 10:00,buy,1,1.00,1.10000,0,0", "2026.12.08 10:30,close,1,1.00,1.10200,0,0,200,10200",
                "2026.12.08 11:00,sell,2,1.00,1.10200,0,0", "2026.12.08 11:30,close,2,1.00,1.10500,0,0,-300,9900",
                "2026.12.08 12:00,buy,3,1.00,1.10500,0,0", "2026.12.08 12:30,close,3,1.00,1.11000,0,0,500,10400");
            List<ObjTimeSeriesBar> bars = new List<ObjTimeSeriesBar>();
            for (DateTime t = new DateTime(2026, 12, 8, 10, 0, 0); t.Hour < 13; t = t.AddMinutes(5))
            {
                // Bars run from 10:00 to 12:55; hour 10 sits at 1.101 except 1.095 at 10:10, hour
                // 11 sits at 1.102 and hour 12 at 1.106.
                bars.Add(Bar(t.ToString("yyyy.MM.dd HH:mm"), t.Hour == 10 ? (t.Minute == 10 ? 1.095 : 1.101) : t.Hour == 11 ? 1.102 : 1.106));
            }
            ObjMT4Result r = Calc(html, 500, bars.ToArray());

            // Net of 5.00 commission each: 195 − 305 + 495 = 385, so the balance ends at 10385.
            Assert.Equal(10385, r.balance, 6);
            Assert.Equal(385, r.profit, 6);
            Assert.Equal(15, r.commission, 6);
            Assert.Equal(3, r.totalTrades);
            Assert.Equal(200.0 / 3, r.winP, 6);
            Assert.Equal(new[] { 2, 0, 0, 1 }, new[] { r.longWins, r.longLosses, r.shortWins, r.shortLosses });
            // The balance peaks at 10195 after the first trade and falls 305 to 9890; the equity
            // drawdown is the buy at 1.10000 marked at 1.095, 500 points, which is 5% of 10000.
            Assert.Equal(305, r.drawDown, 6);
            Assert.Equal(100.0 / 10195 * 305, r.drawDownPercent, 6);
            Assert.Equal(500, r.equityDrawDown, 6);
            Assert.Equal(5, r.equityDrawDownPercent, 6);
            // Points before commission: (200 − 300 + 500) / 3.
            Assert.Equal(400.0 / 3, r.pointsPerTrade, 6);
            Assert.Equal(385 * 0.95 * 400.0 / 3 * 0.01, r.quality, 6);

            // Again up to the first close, then in full again: each run starts afresh.
            r.CalcResult(bars, 1, 10000, 500, 500, new DateTime(2026, 12, 8, 10, 45, 0));
            // Only the first close lies before 10:45, and a balance that has only risen has no
            // drawdown.
            Assert.Equal(new[] { 195.0, 0, 0 }, new[] { r.profit, r.drawDown, r.drawDownPercent }.Select(v => Math.Round(v, 6)));
            r.CalcResult(bars, 1, 10000, 500, 500, bars.Last().Time);
            Assert.Equal(new[] { 385, 305, 100.0 / 10195 * 305 }.Select(v => Math.Round(v, 6)), new[] { r.profit, r.drawDown, r.drawDownPercent }.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void SharpeAndMonthlyReturnOfKnownTrades()
        {
            // +100 on Friday 27 November, -50 on Monday 30 November, +200 on 1 December.
            string html = Report("EURUSD",
                "2026.11.27 10:00,buy,1,1.00,1.10000,0,0", "2026.11.27 10:30,close,1,1.00,1.10100,0,0,100,10100",
                "2026.11.30 10:00,buy,2,1.00,1.10000,0,0", "2026.11.30 10:30,close,2,1.00,1.09950,0,0,-50,10050",
                "2026.12.01 10:00,buy,3,1.00,1.10000,0,0", "2026.12.01 10:30,close,3,1.00,1.10200,0,0,200,10250");
            // Commission 0 keeps the report's 100, −50 and 200, ending at 10250.
            ObjMT4Result r = Calc(html, 0,
                Bar("2026.11.27 10:00", 1.1), Bar("2026.11.27 10:30", 1.101),
                Bar("2026.11.30 10:00", 1.1), Bar("2026.11.30 10:30", 1.0995),
                Bar("2026.12.01 10:00", 1.1), Bar("2026.12.01 10:30", 1.102));

            Assert.Equal(10250, r.balance, 6);
            // Daily returns 1, 0, 0, -50/101, 200/100.5 (%): mean 0.499, sample deviation 0.99503;
            // less the daily risk-free rate 1/18.
            Assert.Equal(0.445657847, r.sharpeRatio, 6);
            // November: +1% then -50/101 %; December's only point sets its reference.
            Assert.Equal((1 - 50.0 / 101) / 2, r.avgMonthlyReturn, 6);
        }

        [Fact]
        public void LoadsReportDownloadsPricesAndRecalculates()
        {
            // Commission 5.00 a lot. Bars of the tick stand-in: lowest low 1.10657 inside the buy,
            // highest high 1.10706 inside the sell.
            ObjMT4Result r = Load(Report("EURUSD",
                "2026.12.08 10:05,buy,1,1.00,1.10704,0.00000,0.00000",
                "2026.12.08 10:35,close,1,1.00,1.10720,0.00000,0.00000,16.00,10016.00",
                "2026.12.08 11:00,sell,2,1.00,1.10667,0.00000,0.00000",
                "2026.12.08 11:30,close,2,1.00,1.10669,0.00000,0.00000,-2.00,10014.00")).result;

            Assert.Equal("EURUSD", r.symbolStr);
            Assert.True(Directory.Exists(Path.Combine(ModelFixture.DataFolder, "history", "EURUSD", "2026", "12", "08")));
            // Buy 1.10704 to 1.10720 is +16 points less 5 and sell 1.10667 to 1.10669 is −2 less
            // 5, so 11 − 7 = 4. The drawdown is that 7, and the equity drawdown is the buy's
            // 1.10704 down to 1.10657, 47 points.
            Assert.Equal(10004, r.balance, 6);
            Assert.Equal(4, r.profit, 6);
            Assert.Equal(2, r.totalTrades);
            Assert.Equal(50, r.winP, 6);
            Assert.Equal(7, r.drawDown, 6);
            Assert.Equal(47, r.equityDrawDown, 6);
        }

        [Fact]
        public void ReportWithoutTradesOrNotAReportCompletesEmpty()
        {
            // A report with header rows but no trade rows still yields its symbol; text that is
            // not a report completes with an empty symbol and no orders.
            ObjMT4Result noTrades = Load(Report("EURUSD")).result;
            ObjMT4Result notReport = Load("not a report").result;

            Assert.Equal("EURUSD", noTrades.symbolStr);
            Assert.Empty(noTrades.orders);
            Assert.Equal(0, noTrades.totalTrades);
            Assert.Equal("", notReport.symbolStr);
            Assert.Empty(notReport.orders);
        }
    }
}
