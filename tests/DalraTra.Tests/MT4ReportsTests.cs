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
            return "<table><tr><td>Symbol</td><td>" + symbol + " (test)</td></tr><tr><td>Period</td><td>5 Minutes (M5)</td></tr>"
                + "<tr><td>Initial deposit</td><td>10000.00</td></tr>"
                + string.Concat(rows.Select((r, i) => "<tr><td>" + (i + 1) + "</td><td>" + r.Replace(",", "</td><td>") + "</td></tr>")) + "</table>";
        }

        private static HelperLoadMT4Report Load(string html)
        {
            string file = Path.Combine(ModelFixture.Home, Guid.NewGuid().ToString("N") + ".htm");
            File.WriteAllText(file, html);
            HelperLoadMT4Report helper = new HelperLoadMT4Report();
            helper.Execute(file);
            ModelFixture.WaitFor(() => helper.complete, 120);
            return helper;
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
