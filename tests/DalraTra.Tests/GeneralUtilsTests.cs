/*
 * Checks the general helpers against files and strings built inside each test. It covers saving
 * and loading a result, defaults of the JSON readers, number text rules, reading and writing set
 * files, daylight-saving dates per region, and the HTML report parser. The fixture's Model is used
 * only to resolve symbols by name, and files are written under a utils folder in Home.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class GeneralUtilsTests
    {
        private readonly ModelFixture _fixture;

        public GeneralUtilsTests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        private static string TempFile(string name)
        {
            // The folder is created on every call, so each test can write its file whatever order
            // the tests run in.
            string folder = Path.Combine(ModelFixture.Home, "utils");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void ResultSavedAndLoadedKeepsItsFiguresOrdersAndParameters()
        {
            var result = new ObjMT4Result();
            result.symbol = _fixture.Model.history.GetSymbolByName("EURUSD");
            result.profit = 125.5;
            result.totalTrades = 2;
            // A value beyond int range shows that ticksModelled is kept as a long.
            result.ticksModelled = 12345678901L;
            result.param = "Lots=0.1; Period=12;";
            // The order and parameter lists are filled, so Load has to rebuild nested objects and
            // not only scalar fields.
            result.orders.Add(new ObjMT4Order { id = 7, type = OrderTypes.SELL, openTime = new DateTime(2024, 3, 4, 10, 5, 0), openPrice = 1.08512, lots = 0.1, complete = true });
            result.parameters.Add(new ObjParameter { key = "Lots", type = ParameterTypes.DECIMAL, value = "0.1" });
            string file = TempFile("result.json");
            result.Save(file);

            var loaded = new ObjMT4Result();
            Assert.True(loaded.Load(file));

            // uid is never set by the test, so Load has to restore the value the saved result was
            // constructed with.
            Assert.Equal(result.uid, loaded.uid);
            Assert.Equal(125.5, loaded.profit);
            Assert.Equal(2, loaded.totalTrades);
            Assert.Equal(12345678901L, loaded.ticksModelled);
            Assert.Equal("Lots=0.1; Period=12;", loaded.param);
            Assert.Equal("EURUSD", loaded.symbol.name);
            ObjMT4Order order = Assert.Single(loaded.orders);
            Assert.Equal(7, order.id);
            Assert.Equal(OrderTypes.SELL, order.type);
            Assert.Equal(new DateTime(2024, 3, 4, 10, 5, 0), order.openTime);
            Assert.Equal(1.08512, order.openPrice);
            Assert.True(order.complete);
            Assert.Equal("0.1", Assert.Single(loaded.parameters).value);
        }

        [Fact]
        public void JsonReadersGiveDefaultsForMissingKeys()
        {
            var json = System.Text.Json.JsonDocument.Parse("{\"a\":\"x\",\"n\":2.5,\"list\":[1,2]}").RootElement;

            // Each reader has its own default for an absent key: an empty string, 0, false, an
            // empty list or null.
            Assert.Equal("", json.GetJsonString("missing"));
            Assert.Equal(0, json.GetJsonInt("missing"));
            Assert.False(json.GetJsonBoolean("missing"));
            Assert.Empty(json.GetJsonChildren("missing"));
            Assert.Null(json.GetJsonObject("missing"));
            // GetJsonObject returns the element as a plain double or string, according to its JSON
            // kind.
            Assert.Equal(2.5, json.GetJsonObject("n"));
            Assert.Equal("x", json.GetJsonObject("a"));
            Assert.Equal(2, json.GetJsonChildren("list").Count);
        }

        [Fact]
        public void NumberTextRules()
        {
            // IsNumber takes signed integers only. IsDecimalNumber needs a fractional part, so "5"
            // fails, and it rejects trailing letters.
            Assert.True(GeneralUtils.IsNumber("-12"));
            Assert.False(GeneralUtils.IsNumber("1.5"));
            Assert.True(GeneralUtils.IsDecimalNumber("1.5"));
            Assert.False(GeneralUtils.IsDecimalNumber("5"));
            Assert.False(GeneralUtils.IsDecimalNumber("1.5a"));
            // MakeMoney always gives two decimals, so 7.5 becomes "7.50" and its output passes
            // IsDecimalNumber.
            Assert.Equal("7.50", GeneralUtils.MakeMoney(7.5));
            Assert.True(GeneralUtils.IsDecimalNumber(GeneralUtils.MakeMoney(1234.5)));
        }

        [Fact]
        public void SetFileRoundTripsTypesRangesAndOptimise()
        {
            string ini = TempFile("Expert.ini");
            // Each input has a value line plus lines with ",F" and ",1" to ",3" suffixes. Only the
            // common and limits sections sit outside inputs.
            File.WriteAllText(ini, "<common>\r\ndeposit=10000\r\n</common>\r\n<inputs>\r\nLots=0.1\r\nLots,F=0\r\nLots,1=0.1\r\nLots,2=0.1\r\nLots,3=1.0\r\nPeriod=12\r\nPeriod,F=1\r\nPeriod,1=5\r\nPeriod,2=5\r\nPeriod,3=30\r\nComment=hello\r\n</inputs>\r\n<limits>\r\nbalance_enable=0\r\n</limits>\r\n");

            var read = GeneralUtils.GetMT4Parameters(ini);

            // Only the input keys come back, in file order. The suffixed lines never appear as
            // entries of their own.
            Assert.Equal(new[] { "Lots", "Period", "Comment" }, read.Select(p => p.key));
            // The type follows from the value text: 0.1 is decimal, 12 is int and hello is string.
            Assert.Equal(ParameterTypes.DECIMAL, read[0].type);
            Assert.Equal(ParameterTypes.INT, read[1].type);
            Assert.Equal(ParameterTypes.STRING, read[2].type);
            // Period,F=1 sets optimise and Period,3=30 gives the stop, while Lots,F=0 leaves Lots
            // unoptimised.
            Assert.True(read[1].optimise);
            Assert.False(read[0].optimise);
            Assert.Equal("30", read[1].stop);

            string set = TempFile("Expert.set");
            // Writing the parameters and reading them back must give the same key, type, value,
            // range and optimise flag for each one, compared as joined strings.
            GeneralUtils.SaveSetFile(set, read.ToList());
            var again = GeneralUtils.GetMT4Parameters(set);

            Assert.Equal(read.Select(p => p.key + p.type + p.value + p.start + p.step + p.stop + p.optimise),
                again.Select(p => p.key + p.type + p.value + p.start + p.step + p.stop + p.optimise));
        }

        [Fact]
        public void DaylightSavingFollowsEachRegionsDates()
        {
            // 2024: US from 10 March to 3 November, Europe from 31 March to 27 October.
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 3, 9, 12, 0, 0), DayLightSavingTypes.US));
            // Noon on the switch day already counts as summer time, while midnight on 4 November
            // is past its end.
            Assert.True(GeneralUtils.IsDST(new DateTime(2024, 3, 10, 12, 0, 0), DayLightSavingTypes.US));
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 11, 4, 0, 0, 0), DayLightSavingTypes.US));
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 3, 20, 0, 0, 0), DayLightSavingTypes.EU));
            // In Europe, 01:00 on the starting day already counts, and 01:00 on the ending day no
            // longer does.
            Assert.True(GeneralUtils.IsDST(new DateTime(2024, 3, 31, 1, 0, 0), DayLightSavingTypes.EU));
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 10, 27, 1, 0, 0), DayLightSavingTypes.EU));
            // Southern hemisphere: summer across the new year.
            Assert.True(GeneralUtils.IsDST(new DateTime(2024, 1, 15), DayLightSavingTypes.AU));
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 7, 15), DayLightSavingTypes.AU));
            Assert.False(GeneralUtils.IsDST(new DateTime(2024, 7, 15), DayLightSavingTypes.NONE));
        }

        [Fact]
        public void ReportParserReadsHeaderAndPairsOpenAndCloseRowsByTicket()
        {
            string html = "<html><body><table>" +
                "<tr><td>Symbol</td><td>EURUSD (Euro vs US Dollar)</td></tr>" +
                "<tr><td>Period</td><td>5 Minutes (M5) 2024.03.04 00:00 - 2024.03.05 23:55</td></tr>" +
                "<tr><td>Parameters</td><td>Lots=0.1; Period=12;</td></tr>" +
                "<tr><td>Initial deposit</td><td>10000.00</td><td>Spread</td><td>Current (12)</td></tr>" +
                "</table><table>" +
                "<tr><td>1</td><td>2024.03.04 10:00</td><td>buy</td><td>1</td><td>0.10</td><td>1.08500</td><td>1.08000</td><td>1.09000</td><td></td><td></td></tr>" +
                "<tr><td>2</td><td>2024.03.04 11:00</td><td>sell</td><td>2</td><td>0.20</td><td>1.08600</td><td>0.00000</td><td>0.00000</td><td></td><td></td></tr>" +
                "<tr><td>3</td><td>2024.03.04 12:30</td><td>t/p</td><td>1</td><td>0.10</td><td>1.09000</td><td>1.08000</td><td>1.09000</td><td>50.00</td><td>10050.00</td></tr>" +
                "<tr><td>4</td><td>2024.03.05 09:15</td><td>close</td><td>2</td><td>0.20</td><td>1.08700</td><td>0.00000</td><td>0.00000</td><td>-20.00</td><td>10030.00</td></tr>" +
                "</table></body></html>";

            // A null second argument is accepted. The symbol name is the text before the bracketed
            // description.
            ObjMT4Result result = GeneralUtils.GetResultsFromReportString(html, null);

            Assert.Equal("EURUSD", result.symbol.name);
            // The deposit comes from the cell after "Initial deposit", and the spread from the
            // number in "Current (12)".
            Assert.Equal(10000, result.initialBalance);
            Assert.Equal(12, result.spread);
            Assert.Equal(2, result.orders.Count);
            // Rows are paired by their fourth column. Ticket 1 opens as a buy and is closed by the
            // t/p row, which supplies its close time, price and profit.
            ObjMT4Order buy = result.GetOrder(1);
            Assert.Equal(OrderTypes.BUY, buy.type);
            Assert.Equal(new DateTime(2024, 3, 4, 12, 30, 0), buy.closeTime);
            Assert.Equal(1.09, buy.closePrice);
            Assert.Equal(50, buy.profit);
            ObjMT4Order sell = result.GetOrder(2);
            Assert.Equal(OrderTypes.SELL, sell.type);
            Assert.Equal(0.2, sell.lots);
            Assert.Equal(-20, sell.profit);

            // Text that is not a report still gives a result object, not null.
            Assert.NotNull(GeneralUtils.GetResultsFromReportString("not a report", null));
        }
    }
}
