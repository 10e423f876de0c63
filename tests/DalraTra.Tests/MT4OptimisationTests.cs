/*
 * Runs MT4 optimisation end to end in the shared Model fixture and also checks its parts:
 * combination building from a .set file, and the result-processing queue. The UI test configures
 * settings and saves the EA inputs. It then clicks the tester view's private buttons through
 * reflection on the window's thread and polls the progress label, so Start is only pressed after
 * Initialise has finished. The other two tests call HelperMT4Optimisation and
 * ResultProcessingQueue directly. Settings live in the fixture, so the queue test puts
 * mt4DiscardBadResults back to false when it is done.
 */
using System.Diagnostics;
using DalraTra.Classes;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class MT4OptimisationTests
    {
        private readonly ModelFixture _fixture;

        public MT4OptimisationTests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Each space in set becomes a line break, so every token is one key=value line and no
        /// value may contain a space; the GUID file name keeps calls from overwriting each other's
        /// file.
        /// </summary>
        private static List<ObjParameter> Inputs(string set)
        {
            string file = Path.Combine(ModelFixture.Home, Guid.NewGuid() + ".set");
            File.WriteAllText(file, set.Replace(" ", "\r\n"));
            return GeneralUtils.GetMT4Parameters(file).ToList();
        }

        /// <summary>
        /// Reads a private instance field by name through reflection; a wrong name throws instead
        /// of returning a default.
        /// </summary>
        private static T Field<T>(object view, string name) => (T)view.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(view);

        // The licence popup stays modal in the fixture, so buttons are clicked as their Click event.
        private static void Click(Button button) => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.Invoke(button, new object[] { EventArgs.Empty });

        [Fact]
        public void OptimiserViewRunsEveryCombinationAndShowsTheSelectedResultsOrders()
        {
            var settings = _fixture.Model.settings;
            var window = _fixture.Model.window;
            string install = MT4Tests.Install();
            // The terminal runs only until GetDataPathForMT4 resolves a non-empty data path for
            // this install, waiting up to 30, and is then killed.
            Process terminal = Process.Start(Path.Combine(install, "terminal.exe"));
            ModelFixture.WaitFor(() => GeneralUtils.GetDataPathForMT4(install) != "", 30);
            terminal.Kill();
            settings.mt4Path = install;
            settings.mt4Login1Account = "1";
            settings.mt4Login1Password = "p";
            settings.mt4Login1Server = "Demo";
            settings.mt4TesterCPUCores = 2;
            settings.mt4TesterOptimisationType = "ONE_STAGE_100";
            // Discarding is off so that all four combinations reach the grid for the count
            // assertions below.
            settings.mt4DiscardBadResults = false;
            settings.mt4TesterExpertAdvisor = "SampleEA.ex4";
            settings.mt4TesterSymbol = "EURUSD";
            settings.mt4TesterTimeFrame = 5;
            settings.mt4TesterStartDate = "2024-03-04";
            settings.mt4TesterEndDate = "2024-03-06";
            // FastMA takes the values 3 and 6 and SlowMA 12 and 20, both flagged F=1, giving 2 × 2
            // = 4 runs while Lots, StopLoss and TakeProfit stay fixed; this order makes
            // parameters[3] FastMA and parameters[4] SlowMA.
            List<ObjParameter> inputs = Inputs("Lots=0.1 StopLoss=100 TakeProfit=200 FastMA=5 FastMA,F=1 FastMA,1=3 FastMA,2=3 FastMA,3=6 SlowMA=20 SlowMA,F=1 SlowMA,1=12 SlowMA,2=8 SlowMA,3=20");
            _fixture.Model.mt4EASettings.SaveSettings("SampleEA.ex4", inputs);

            window.Invoke(new Action(() => window.ShowMT4Tester()));
            var view = _fixture.Model.viewMT4Tester;
            // The label is read through window.Invoke because it belongs to the UI thread; the
            // test thread only polls.
            Func<string> progress = () => (string)window.Invoke(new Func<string>(() => Field<Label>(view, "lblProgress").Text));

            // Before the first Initialise, EA Settings asks for it as Start does.
            settings.mt4TesterRequiresInitialisation = true;
            // BeginInvoke rather than Invoke: the click opens a modal box that would block the
            // test thread. So the box is found among OpenForms, its private msgbox_text is read,
            // and it is closed; asked completes only once the handler returns.
            IAsyncResult asked = window.BeginInvoke(new Action(() => Click(Field<Button>(view, "btnEASettings"))));
            Form? box = null;
            ModelFixture.WaitFor(() => (box = (Form?)window.Invoke(new Func<Form?>(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm")))) != null, 10);
            Assert.Equal("Please initialise MT4 first.", window.Invoke(new Func<string>(() => { box!.Close(); return Field<string>(box, "msgbox_text"); })));
            ModelFixture.WaitFor(() => asked.IsCompleted, 10);

            window.Invoke(new Action(() => Click(Field<Button>(view, "btnInitialise"))));
            // Start is clicked only after the label reads INITIALISED; the run then gets up to 300
            // to reach a label ending in COMPLETE.
            ModelFixture.WaitFor(() => progress() == "INITIALISED", 120);
            window.Invoke(new Action(() => Click(Field<Button>(view, "btnStart"))));
            ModelFixture.WaitFor(() => progress().EndsWith("COMPLETE"), 300);

            window.Invoke(new Action(() =>
            {
                DataGridView grid = Field<DataGridView>(view, "grdResults");
                // Rows are bound to ObjMT4Result objects, so DataBoundItem gives the result behind
                // each row.
                List<ObjMT4Result> results = grid.Rows.Cast<DataGridViewRow>().Select(r => (ObjMT4Result)r.DataBoundItem).ToList();
                Assert.Equal(4, results.Count);
                // Four distinct profits show that each combination traded differently, rather than
                // one run being repeated.
                Assert.Equal(4, results.Select(r => r.profit).Distinct().Count());
                // Every column is reachable: none hidden, the inputs next to the ID.
                Assert.All(grid.Columns.Cast<DataGridViewColumn>(), c => Assert.True(c.Visible));
                Assert.Equal(new[] { "ID", "PARAM" }, grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Take(2).Select(c => c.HeaderText));

                // Selected by its row header, which leaves the current row where it was.
                int index = results.FindIndex(r => r.parameters[3].value == "6" && r.parameters[4].value == "20");
                // The current cell goes to a different row first (row 1 when the target is row 0),
                // so the orders grid can only have followed the selection and not the current row.
                grid.CurrentCell = grid.Rows[index == 0 ? 1 : 0].Cells[0];
                grid.ClearSelection();
                grid.Rows[index].Selected = true;
                ObjMT4Result result = results[index];
                // Assert.Same checks that the orders grid is bound to the selected result's own
                // list object.
                Assert.Same(result.orders, Field<DataGridView>(view, "grdOrders").DataSource);
                Assert.Equal(result.totalTrades, result.orders.Count);
                Assert.True(result.totalTrades > 0);
                Assert.Equal(5, result.parameters.Count);
            }));
        }

        [Fact]
        public void CombinationsCoverEveryValueAndKeepTheInputs()
        {
            // FastMA should give 3, 5 and 7, Lots 0.1 to 0.3, and SignalTimeframe four values,
            // while StopLoss has F=0 and stays at 100: 3 × 3 × 4 = 36 tasks.
            List<ObjParameter> inputs = Inputs("FastMA=5 FastMA,F=1 FastMA,1=7 FastMA,2=2 FastMA,3=3 Lots=0.1 Lots,F=1 Lots,1=0.1 Lots,2=0.1 Lots,3=0.3 SignalTimeframe=60 SignalTimeframe,F=1 SignalTimeframe,1=240 SignalTimeframe,2=0 SignalTimeframe,3=0 StopLoss=100 StopLoss,F=0 StopLoss,1=1 StopLoss,2=1 StopLoss,3=9");

            List<ObjMT4OptimisationTask> tasks = HelperMT4Optimisation.GetTasks(inputs, "SampleEA.ex4");

            // The count reported by GetOptimisationCount must match the tasks actually generated.
            Assert.Equal(ObjParameter.GetOptimisationCount(inputs, "SampleEA.ex4"), tasks.Count);
            Assert.Equal(3 * 3 * 4, tasks.Count);
            // Joining each task's values into one key proves that no combination is produced
            // twice.
            Assert.Equal(tasks.Count, tasks.Select(t => string.Join(";", t.parameters.Select(p => p.value))).Distinct().Count());
            Assert.Equal(new[] { "3", "5", "7" }, tasks.Select(t => t.parameters[0].value).Distinct().OrderBy(v => v));
            Assert.Equal(new[] { "0.1", "0.2", "0.3" }, tasks.Select(t => t.parameters[1].value).Distinct().OrderBy(v => v));
            // Values are compared as strings, so 10080 sorts before 1440; four values are expected
            // from a start of 240 even though step and stop are 0.
            Assert.Equal(new[] { "10080", "1440", "240", "43200" }, tasks.Select(t => t.parameters[2].value).Distinct().OrderBy(v => v));
            Assert.All(tasks, t => Assert.Equal("100", t.parameters[3].value));
            ObjParameter lots = tasks[0].parameters[1];
            // A task parameter keeps the input's type, step and optimise flag; only its value
            // varies.
            Assert.Equal(new object[] { inputs[1].type, "0.1", true }, new object[] { lots.type, lots.step, lots.optimise });
            // A drop-down input takes each of its choices.
            inputs = Inputs("BandsEntryType=0 BandsEntryType,F=1 BandsEntryType,1=0 BandsEntryType,2=1 BandsEntryType,3=2");
            Assert.Equal(new[] { "0", "1", "2" }, HelperMT4Optimisation.GetTasks(inputs, "LanrinixBreakoutEdgeEA.ex4").Select(t => t.parameters[0].value));
        }

        [Fact]
        public void ReportGivesTheResultFiguresAndDiscardBadDropsLosses()
        {
            var settings = _fixture.Model.settings;
            HelperMT4Optimisation helper = new HelperMT4Optimisation();
            ResultProcessingQueue queue = new ResultProcessingQueue(1, helper);
            // Cells follow the report's order: number, time, type, order, 0.10 lot, price, two
            // zero price cells, then profit and balance on closing rows or an empty span on
            // opening rows.
            string row = "<tr align=right><td>{0}</td><td>2024.03.04 {1}</td><td>{2}</td><td>{3}</td><td>0.10</td><td>{4}</td><td>0.00000</td><td>0.00000</td>{5}</tr>";
            string html = "<table><tr align=left><td>Symbol</td><td>EURUSD (Euro vs US Dollar)</td></tr><tr align=left><td>Initial deposit</td><td>10000.00</td><td>Spread</td><td>Current (12)</td></tr></table><table>"
                + string.Format(row, 1, "10:00", "buy", 1, "1.10000", "<td colspan=2></td>")
                + string.Format(row, 2, "11:00", "close", 1, "1.10500", "<td>50.00</td><td>10050.00</td>")
                + string.Format(row, 3, "12:00", "sell", 2, "1.10500", "<td colspan=2></td>")
                + string.Format(row, 4, "13:00", "s/l", 2, "1.10700", "<td>-20.00</td><td>10030.00</td>") + "</table>";
            // 288 five-minute bars cover a whole day, each ranging from 1.099 to 1.108, so both
            // trades lie inside the price data.
            List<ObjTimeSeriesBar> bars = Enumerable.Range(0, 288).Select(i => new ObjTimeSeriesBar(new DateTime(2024, 3, 4).AddMinutes(5 * i), 1.1, 1.1, 1.108, 1.099, 1, 1)).ToList();
            List<ObjMT4OptimisationTask> tasks = new List<ObjMT4OptimisationTask>();
            // Each pass adds a winning report, then one whose sell closes at 1.11000. The second
            // report's profit cell still says -20, yet its profit rounds to 0: the figure comes
            // from prices, where the buy's +500 points and the sell's -500 at 0.1 lot cancel.
            foreach (bool discard in new[] { false, true })
            {
                settings.mt4DiscardBadResults = discard;
                ObjMT4OptimisationTask task = new ObjMT4OptimisationTask { html = html, result = new ObjMT4Result(), priceData = bars, tickValue = 1, accountBalance = 10000, endDate = new DateTime(2024, 3, 5) };
                tasks.Add(task);
                queue.AddResult(task);
                // Waits until every added task is either in helper.results or flagged not good, so
                // tasks finish one at a time and results keep the order in which they were added.
                ModelFixture.WaitFor(() => helper.results.Count + tasks.Count(t => !t.good) == tasks.Count, 10);
                task = new ObjMT4OptimisationTask { html = html.Replace("1.10700", "1.11000"), result = new ObjMT4Result(), priceData = bars, tickValue = 1, accountBalance = 10000, endDate = new DateTime(2024, 3, 5) };
                tasks.Add(task);
                queue.AddResult(task);
                ModelFixture.WaitFor(() => helper.results.Count + tasks.Count(t => !t.good) == tasks.Count, 10);
            }
            // Stops the queue and restores the shared setting that the other tests expect to be
            // off.
            queue.Stop();
            settings.mt4DiscardBadResults = false;

            ObjMT4Result result = tasks[0].result;
            // Trade one is a long win of +50 and trade two a short loss of -20 closed by s/l; the
            // symbol is cut from "EURUSD (Euro vs US Dollar)".
            Assert.Equal(new object[] { "EURUSD", 2, 1, 1, 1, 0, 0, 1 }, new object[] { result.symbolStr, result.totalTrades, result.wins, result.losses, result.longWins, result.longLosses, result.shortWins, result.shortLosses });
            Assert.Equal(new[] { 10000, 30, 50, -20, 10030 }, new[] { result.initialBalance, result.profit, result.grossProfit, result.grossLoss, result.balance }.Select(v => (int)Math.Round(v)));
            Assert.Equal(0, Math.Round(tasks[1].profit));
            // The break-even result is kept while discarding is off (tasks[1]) and left out once
            // it is on (tasks[3]), while the profitable tasks[2] still passes.
            Assert.Equal(new[] { tasks[0].result, tasks[1].result, tasks[2].result }, helper.results);
            Assert.False(tasks[3].good);
        }
    }
}
