/*
 * Drives the History Manager view on the shared main window. It also checks the helpers behind the
 * view against hour files written here in the tick service's binary layout. UI work is run through
 * Ui, which calls Invoke on the window, and buttons are fired by calling the protected OnClick
 * through reflection. Background loads, downloads and exports are awaited by polling with
 * ModelFixture.WaitFor. Built bars, daylight-saving shifts, monthly bars and the exported fxt and
 * hst files are compared value by value, the files at fixed byte offsets.
 */
using System.Diagnostics;
using DalraTra.Classes;
using DalraTra.Classes.Data;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using DalraTra.PopupWindows;

namespace DalraTra.Tests
{
    /// <summary>
    /// View > History Manager: the symbol grid, downloads from the tick service stand-in, bars and
    /// chart from ticks, symbol mapping and the MT4 export.
    /// </summary>
    [Collection("Model")]
    public class HistoryTests
    {
        private readonly Model _model;
        private readonly MainWindow _window;

        public HistoryTests(ModelFixture fixture)
        {
            _model = fixture.Model;
            _window = Application.OpenForms.OfType<MainWindow>().First();
            // xUnit makes a new instance for every test, so the History tab is shown again before
            // each one.
            Ui(() => _window.ShowHistory());
        }

        /// <summary>
        /// Invoke runs the function on the window's UI thread and returns its result as object,
        /// hence the cast.
        /// </summary>
        private T Ui<T>(Func<T> f) => (T)_window.Invoke(f);
        private void Ui(Action a) => _window.Invoke(a);
        /// <summary>
        /// Searches child controls recursively and takes the first match; a missing name throws
        /// IndexOutOfRangeException.
        /// </summary>
        private T Find<T>(string name) where T : Control => Ui(() => (T)_window.Controls.Find(name, true)[0]);

        // The licence popup stays modal in the fixture, so buttons are clicked as their Click event.
        private void Click(string button) => Ui(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Find<Button>(button), new object[] { EventArgs.Empty }));

        /// <summary>
        /// The folders are year, month and day under history/SYMBOL; for example, 4 March 2024 for
        /// EURUSD goes to history/EURUSD/2024/03/04.
        /// </summary>
        private static string DayFolder(string symbol, DateTime day) => Path.Combine(ModelFixture.DataFolder, "history", symbol, day.ToString("yyyy"), day.ToString("MM"), day.ToString("dd"));

        // One hour file of the tick service's records (big-endian ms, ask, bid, ask volume, bid volume).
        private static void WriteHour(string symbol, DateTime hour, params (int ms, uint bid)[] ticks)
        {
            Directory.CreateDirectory(DayFolder(symbol, hour));
            var bytes = new List<byte>();
            foreach (var t in ticks)
            {
                // Each record holds five 4-byte fields, 20 bytes in all. The ask is always bid +
                // 3, the two volumes are fixed at 1.5 and 2.5, and ms is the offset within the
                // hour.
                foreach (byte[] b in new[] { BitConverter.GetBytes(t.ms), BitConverter.GetBytes(t.bid + 3), BitConverter.GetBytes(t.bid), BitConverter.GetBytes(1.5f), BitConverter.GetBytes(2.5f) })
                {
                    // BitConverter gives the machine's little-endian bytes, and reversing them
                    // gives the big-endian order the reader expects.
                    bytes.AddRange(Enumerable.Reverse(b));
                }
            }
            // The file name is the two-digit hour followed by h_ticks, for example 10h_ticks.
            File.WriteAllBytes(Path.Combine(DayFolder(symbol, hour), hour.ToString("HH") + "h_ticks"), bytes.ToArray());
        }

        // A weekday of the last twelve months (the unlicensed pickers allow no older) with two hours of ticks.
        private ObjHistorySymbol SymbolWithTwoHours(string name, out DateTime day)
        {
            // Ten days back, then stepped back to a Wednesday, so the day is midweek and at most
            // sixteen days old.
            day = DateTime.Today.AddDays(-10);
            while (day.DayOfWeek != DayOfWeek.Wednesday) day = day.AddDays(-1);
            // The bid values read as 1.00000 for 100000 in the checks below. The ten o'clock bar
            // opens at 1.0, reaches a high of 1.0005 and a low of 0.9999, and closes at 1.0002.
            WriteHour(name, day.AddHours(10), (30000, 100000), (90000, 100050), (150000, 99990), (200000, 100020));
            WriteHour(name, day.AddHours(11), (300000, 100100), (400000, 100080));
            ObjHistorySymbol symbol = _model.history.GetSymbolByName(name);
            _model.history.InitialiseSymbol(symbol);
            return symbol;
        }

        private void SelectRow(params ObjHistorySymbol[] symbols)
        {
            Ui(() =>
            {
                // The category is chosen first because the grid lists only the symbols of that
                // category.
                Find<ComboBox>("cmbCategory").SelectedItem = symbols[0].category;
                DataGridView grid = Find<DataGridView>("grdSymbols");
                grid.ClearSelection();
                // Rows are matched by their bound object, so the symbols passed in must be the
                // same instances the grid holds.
                foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => symbols.Contains(r.DataBoundItem)))
                {
                    row.Selected = true;
                }
            });
        }

        [Fact]
        public void TabListsTheSymbolsOfTheChosenCategorySortedWithTheirColumns()
        {
            DataGridView grid = Find<DataGridView>("grdSymbols");
            Assert.Equal("Start", Ui(() => grid.Columns["start"].HeaderText));
            Assert.Equal("Tick Value", Ui(() => grid.Columns["tickValueStr"].HeaderText));
            Assert.False(Ui(() => grid.Columns["point"].Visible));

            Ui(() => Find<ComboBox>("cmbCategory").SelectedItem = "FOREX MINOR");
            List<ObjHistorySymbol> rows = Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (ObjHistorySymbol)r.DataBoundItem).ToList());
            Assert.Equal(_model.history.symbols.Count(s => s.category == "FOREX MINOR"), rows.Count);
            Assert.All(rows, s => Assert.Equal("FOREX MINOR", s.category));
            // An ordinal sort by name is expected, not culture order.
            Assert.Equal(rows.Select(s => s.name).OrderBy(n => n, StringComparer.Ordinal), rows.Select(s => s.name));
        }

        [Fact]
        public void DownloadStoresEachDayFromTheTickServiceAndRefreshesTheRow()
        {
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("AUDUSD");
            // The last day is yesterday, moved back to Friday if yesterday was Saturday; start is
            // two days before it, so three days are asked for.
            DateTime last = DateTime.Today.AddDays(-1);
            if (last.DayOfWeek == DayOfWeek.Saturday) last = last.AddDays(-1);
            DateTime start = last.AddDays(-2);

            _model.history.DownloadSymbol(start, false, symbol);
            // Waits up to 120 seconds for the downloading flag to drop and end to reach the last
            // day.
            ModelFixture.WaitFor(() => !symbol.downloading && symbol.end == last, 120);

            Assert.Equal("DOWNLOAD COMPLETE", symbol.status);
            // A Saturday start is expected to become Sunday as the first stored day.
            Assert.Equal(start.DayOfWeek == DayOfWeek.Saturday ? start.AddDays(1) : start, symbol.start);
            string[] hours = Directory.GetFiles(DayFolder("AUDUSD", last));
            // Every hour of the day gets a file, and each holds a whole number of 20-byte records.
            Assert.Equal(24, hours.Length);
            Assert.All(hours, f => Assert.Equal(0, new FileInfo(f).Length % 20));
            // The noon hour must hold ticks unless the last day is a Sunday.
            Assert.True(new FileInfo(Path.Combine(DayFolder("AUDUSD", last), "12h_ticks")).Length > 0 || last.DayOfWeek == DayOfWeek.Sunday);
        }

        [Fact]
        public void SecondDownloadOfADaySendsItsCrcAndOnlyAChangedDayComesAgain()
        {
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("USDCHF");
            // The most recent Friday at least two days back.
            DateTime friday = DateTime.Today.AddDays(-2);
            while (friday.DayOfWeek != DayOfWeek.Friday) friday = friday.AddDays(-1);
            string dir = DayFolder("USDCHF", friday);
            var statuses = new List<string>();
            // Each property change records the status text at that moment, so the progress of one
            // run can be checked afterwards.
            symbol.PropertyChanged += (s, e) => statuses.Add(symbol.status);

            new HelperTickDownload().Execute(1, symbol, friday, friday, false);
            Assert.Equal(24, Directory.GetFiles(dir).Length);
            // a one-day range reports its progress, not a division by zero
            Assert.Contains(statuses, s => s.StartsWith("DOWNLOADING 100.0%"));

            // Friday from 22:00 is closed: without its empty last hour the day's CRC still matches,
            // so the service sends nothing and nothing is unpacked.
            File.Delete(Path.Combine(dir, "23h_ticks"));
            new HelperTickDownload().Execute(1, symbol, friday, friday, false);
            // The deleted hour stays missing, which shows that nothing was unpacked.
            Assert.False(File.Exists(Path.Combine(dir, "23h_ticks")));

            string hour = Path.Combine(dir, "05h_ticks");
            long length = new FileInfo(hour).Length;
            // Appending a byte changes the day's CRC, so the whole day is sent again. The deleted
            // 23h file comes back and the 05h file returns to its original length.
            File.AppendAllText(hour, "x");
            new HelperTickDownload().Execute(1, symbol, friday, friday, false);
            Assert.True(File.Exists(Path.Combine(dir, "23h_ticks")));
            Assert.Equal(length, new FileInfo(hour).Length);
        }

        [Fact]
        public void LoadDataShowsTheBarsInTheGridAndAsCandlesticks()
        {
            ObjHistorySymbol symbol = SymbolWithTwoHours("NZDUSD", out DateTime day);
            DataGridView grid = Find<DataGridView>("gridData");
            Control chart = Find<Control>("lChart");
            Ui(() =>
            {
                Find<ComboBox>("cmbTimeFrame").SelectedItem = "H1";
                Find<DateTimePicker>("datePickerViewFrom").Value = day;
                Find<DateTimePicker>("datePickerViewTo").Value = day;
            });

            // A symbol with no ticks leaves the headers alone; its narrowed grid is dragged sideways.
            WriteHour("AUDJPY", day.AddHours(10));
            // The AUDJPY hour file has no records, so loading it gives no bars.
            ObjHistorySymbol empty = _model.history.GetSymbolByName("AUDJPY");
            _model.history.InitialiseSymbol(empty);
            SelectRow(empty);
            Click("btnLoadData");
            // Busy is read from the view's private _barData on the UI thread. The same check is
            // reused after the last load below.
            Func<bool> loaded = () => Ui(() => !((TimeSeriesData)typeof(Views.History).GetField("_barData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grid.FindForm())).Busy);
            ModelFixture.WaitFor(loaded, 30);
            Assert.Equal(0, Ui(() => grid.Rows.Count));
            Ui(() =>
            {
                // Narrowed to 150 px, the empty grid gets a horizontal scrollbar. Its thumb is
                // moved to the end and OnScroll is raised, as a drag would do.
                grid.Width = 150;
                using var shot = new Bitmap(grid.Width, grid.Height);
                // Drawing into a bitmap forces a paint, which must succeed on the empty, narrowed
                // grid.
                grid.DrawToBitmap(shot, new Rectangle(0, 0, grid.Width, grid.Height));
                HScrollBar bar = grid.Controls.OfType<HScrollBar>().First();
                bar.Value = bar.Maximum - bar.LargeChange;
                typeof(ScrollBar).GetMethod("OnScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, bar.Value) });
            });

            SelectRow(symbol);
            Ui(() =>
            {
                // Load is clicked and the grid painted in the same UI call, before the background
                // load has finished.
                Click("btnLoadData");
                using var shot = new Bitmap(grid.Width, grid.Height);
                grid.DrawToBitmap(shot, new Rectangle(0, 0, grid.Width, grid.Height));
            });
            ModelFixture.WaitFor(() => Ui(() => chart.Visible && grid.Rows.Count > 0), 30);

            // Cells are found by header text, so column order does not matter. Times are shown as
            // dd/MM/yy HH:mm and prices with five decimals.
            Assert.Equal(new[] { day.ToString("dd/MM/yy") + " 10:00", "1.00000", "1.00020", "1.00050", "0.99990" },
                Ui(() => new[] { "TIME", "OPEN", "CLOSE", "HIGH", "LOW" }.Select(h => grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.HeaderText == h).FormattedValue.ToString())));
            // Two H1 bars, one at 10:00 and one at 11:00.
            Assert.Equal(2, grid.Rows.Count);
            using var bitmap = new Bitmap(chart.Width, chart.Height);
            Ui(() => chart.DrawToBitmap(bitmap, new Rectangle(0, 0, chart.Width, chart.Height)));
            var colours = new HashSet<int>();
            // Every second pixel is sampled in both directions, which is enough to find the filled
            // candle bodies.
            for (int x = 0; x < bitmap.Width; x += 2)
            {
                for (int y = 0; y < bitmap.Height; y += 2) colours.Add(bitmap.GetPixel(x, y).ToArgb());
            }
            // the up candle (10:00) is filled blue, the down one (11:00) red
            Assert.Contains(Color.Blue.ToArgb(), colours);
            Assert.Contains(Color.Red.ToArgb(), colours);

            // Scrolled sideways in a narrow grid, as Ctrl+End does, then loaded again: the emptied
            // grid still paints.
            Ui(() =>
            {
                grid.Width = 150;
                // Making the last cell of the last row current scrolls the narrow grid to its far
                // right.
                grid.CurrentCell = grid.Rows[1].Cells[grid.Columns.Count - 1];
                Click("btnLoadData");
                using var shot = new Bitmap(grid.Width, grid.Height);
                grid.DrawToBitmap(shot, new Rectangle(0, 0, grid.Width, grid.Height));
            });
            ModelFixture.WaitFor(() => Ui(() => chart.Visible && grid.Rows.Count == 2), 30);

            // a range after the last bar shows none
            Ui(() =>
            {
                // From is moved one day past the written day, so the range holds no bars.
                Find<DateTimePicker>("datePickerViewFrom").Value = day.AddDays(1);
                Click("btnLoadData");
            });
            ModelFixture.WaitFor(loaded, 30);
            Assert.Equal(0, Ui(() => grid.Rows.Count));
        }

        [Fact]
        public void BarsAreBuiltFromBidsPerHourWithLateFirstTicksAndTheBrokersDaylightSaving()
        {
            // A July Wednesday and a January Wednesday, so European summer time applies to one and
            // not to the other.
            DateTime summer = new DateTime(2025, 7, 9), winter = new DateTime(2025, 1, 8);
            WriteHour("EURGBP", summer.AddHours(10), (30000, 100000), (90000, 100050), (150000, 99990));
            WriteHour("EURGBP", summer.AddHours(11), (300000, 100100), (400000, 100080));
            WriteHour("EURGBP", winter.AddHours(10), (30000, 100000));
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("EURGBP");
            var helper = new HelperLoadTimeSeriesData();

            helper.Execute(symbol, new List<int> { 1, 60 }, summer, summer, 0, false);
            // GetData returns the bars of the most recent Execute, which is why the same helper is
            // run again below with new arguments.
            List<ObjTimeSeriesBar> h1 = helper.GetData(60), m1 = helper.GetData(1);
            Assert.Equal(new[] { summer.AddHours(10), summer.AddHours(11) }, h1.Select(b => b.Time));
            // Open is the first bid, 100000, and high is the second, 100050. The third tick,
            // 99990, is both the low and the close of the ten o'clock hour.
            Assert.Equal(new[] { 1.0, 1.0005, 0.9999, 0.9999 }, new[] { h1[0].Open, h1[0].High, h1[0].Low, h1[0].Close });
            // Each tick's bid volume is 2.5, so three ticks sum to 7.5.
            Assert.Equal(7.5, h1[0].BidVolume);
            // the 11:00 file's first tick is at 11:05, so its minute bar is 11:05
            Assert.Equal(new[] { 0, 1, 2, 65, 66 }, m1.Select(b => (int)(b.Time - summer.AddHours(10)).TotalMinutes));

            try
            {
                _model.settings.gmtOffset = 2;
                _model.settings.dayLightSavings = Classes.Contants.DayLightSavingTypes.EU;
                // With an offset of 2 and EU rules, the summer bar moves three hours, from 10:00
                // to 13:00, and the winter bar two, from 10:00 to 12:00.
                helper.Execute(symbol, new List<int> { 60 }, summer, summer, 2, false);
                Assert.Equal(summer.AddHours(13), helper.GetData(60)[0].Time);
                helper.Execute(symbol, new List<int> { 60 }, winter, winter, 2, false);
                Assert.Equal(winter.AddHours(12), helper.GetData(60)[0].Time);
            }
            finally
            {
                // The settings belong to the shared singleton, so they are reset whatever the
                // outcome.
                _model.settings.gmtOffset = 0;
                _model.settings.dayLightSavings = Classes.Contants.DayLightSavingTypes.NONE;
            }
        }

        [Fact]
        public void MonthlyBarsOpenOnTheFirstOfEachMonthAndOpenPriceRecordsOnTheirBar()
        {
            DateTime[] days = { new DateTime(2025, 1, 8), new DateTime(2025, 2, 3), new DateTime(2025, 3, 4) };
            foreach (DateTime day in days) WriteHour("EURCHF", day.AddHours(10), (30000, 100000));
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("EURCHF");
            var load = new HelperLoadTimeSeriesData();
            // d.AddDays(1 - d.Day) is the first of d's month; for example, 8 January becomes 1
            // January.
            load.Execute(symbol, new List<int> { 43200 }, days[0], days[2], 0, false);
            // the month still open at the end of the range is not given
            Assert.Equal(days.Take(2).Select(d => d.AddDays(1 - d.Day)), load.GetData(43200).Select(b => b.Time));

            string folder = Path.Combine(ModelFixture.Home, "export");
            Directory.CreateDirectory(folder);
            foreach ((int tf, int mode) in new[] { (43200, 0), (60, 2) })
            {
                // The monthly export in mode 0 and an H1 export in mode 2 run one after the other,
                // and each finishes before the next starts.
                var export = new HelperExportMT4();
                export.Execute(symbol, days[0], days[2], folder, new List<int> { tf }, true, new List<string> { folder }, "", mode);
                ModelFixture.WaitFor(() => export.complete, 30);
            }
            // Whole seconds since 1970-01-01, the time form read back from both files.
            long Unix(DateTime t) => (long)(t - new DateTime(1970, 1, 1)).TotalSeconds;
            byte[] hst = File.ReadAllBytes(Path.Combine(folder, "EURCHF43200.hst"));
            // After the 148-byte header, each hst record is 60 bytes and starts with a 64-bit
            // time. Unlike GetData, the export writes all three months, including the March bar
            // that is still open.
            Assert.Equal(days.Select(d => Unix(d.AddDays(1 - d.Day))), Enumerable.Range(0, (hst.Length - 148) / 60).Select(k => BitConverter.ToInt64(hst, 148 + 60 * k)));
            // an open-price record has its bar's time, not its tick's
            Assert.Equal(Unix(days[0].AddHours(10)), BitConverter.ToInt64(File.ReadAllBytes(Path.Combine(folder, "EURCHF60_2.fxt")), 728));
        }

        [Fact]
        public void MappingPopupStoresTheNewNameShownInTheGrid()
        {
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("USDCAD");
            SelectRow(symbol);
            // The click is posted with BeginInvoke, so the test thread stays free to wait for the
            // popup while it is open.
            _window.BeginInvoke((Action)(() => Click("btnMapping")));
            ModelFixture.WaitFor(() => Ui(() => Application.OpenForms.OfType<PopupWindowSymbolMapping>().Any()), 10);
            Ui(() =>
            {
                Form popup = Application.OpenForms.OfType<PopupWindowSymbolMapping>().First();
                // The first text box starts with the current name, and clicking the first button
                // stores the new one.
                Assert.Equal("USDCAD", popup.Controls.OfType<TextBox>().First().Text);
                popup.Controls.OfType<TextBox>().First().Text = "USDCADx";
                popup.Controls.OfType<Button>().First().PerformClick();
            });

            // Mappings are stored as name>mapped pairs joined by '|'.
            Assert.Contains("USDCAD>USDCADx", _model.settings.symbolMappings.Split('|'));
            // Lookup by the mapped name returns the very same symbol instance.
            Assert.Same(symbol, _model.history.GetSymbolByName("USDCADx"));
            Assert.Equal("USDCADx", Ui(() => Find<DataGridView>("grdSymbols").SelectedRows[0].Cells["nameMapping"].Value));
        }

        [Fact]
        public void ExportWritesFxtToTheTesterAndHstToTheServerFolderUnderTheMappedName()
        {
            // The terminal run once by hand, as README has it, is logged in to a server.
            string install = MT4Tests.Install();
            // The terminal runs only until GetAccountServerMT4 reports a server and is then
            // killed. The data path and server are read after that.
            Process terminal = Process.Start(Path.Combine(install, "terminal.exe"));
            ModelFixture.WaitFor(() => GeneralUtils.GetAccountServerMT4(install) != "", 30);
            terminal.Kill();
            string data = GeneralUtils.GetDataPathForMT4(install), server = GeneralUtils.GetAccountServerMT4(install);
            _model.settings.mt4Path = install;
            ObjHistorySymbol symbol = _model.history.GetSymbolByName("GBPUSD");
            symbol.nameMapping = "GBPUSDx";
            _model.history.SaveSymbolMapping(symbol);
            SymbolWithTwoHours("GBPUSD", out DateTime day);
            // a second symbol, exported at the same time
            ObjHistorySymbol second = SymbolWithTwoHours("USDJPY", out day);
            // Both rows are selected, so a single Export click exports both symbols.
            SelectRow(symbol, second);
            Ui(() =>
            {
                Find<CheckBox>("chkH1").Checked = true;
                Find<DateTimePicker>("datePickerExportStart").Value = day;
                Find<DateTimePicker>("datePickerExportEnd").Value = day;
            });
            Click("btnExport");
            ModelFixture.WaitFor(() => symbol.status == "EXPORT COMPLETE" && second.status == "EXPORT COMPLETE", 30);

            // The chosen timeframe and end date are expected to be saved to settings, the date as
            // yyyy-MM-dd.
            Assert.True(_model.settings.exportH1);
            Assert.Equal(day.ToString("yyyy-MM-dd"), _model.settings.exportEndDate);
            long hour10 = (long)(day.AddHours(10) - new DateTime(1970, 1, 1)).TotalSeconds;
            // The fxt file goes to tester/history under the mapped name, followed by the timeframe
            // and mode, 60_0.
            byte[] fxt = File.ReadAllBytes(Path.Combine(data, "tester", "history", "GBPUSDx60_0.fxt"));
            // Header values at fixed offsets: 405 at 0, the server name at 68 in 128 bytes, the
            // symbol at 196 in 12 bytes, then the ints 60, 0 and 2 at 208, 212 and 216.
            Assert.Equal(405, BitConverter.ToInt32(fxt, 0));
            Assert.Equal(server, System.Text.Encoding.ASCII.GetString(fxt, 68, 128).TrimEnd('\0'));
            Assert.Equal("GBPUSDx", System.Text.Encoding.ASCII.GetString(fxt, 196, 12).TrimEnd('\0'));
            Assert.Equal(new[] { 60, 0, 2 }, new[] { BitConverter.ToInt32(fxt, 208), BitConverter.ToInt32(fxt, 212), BitConverter.ToInt32(fxt, 216) });
            // the ticks follow the 728-byte header, 56 bytes each
            Assert.Equal(0, (fxt.Length - 728) % 56);
            // The first tick record starts with the 10:00 time, and the double 32 bytes into it
            // must be 1.0.
            Assert.Equal(hour10, BitConverter.ToInt64(fxt, 728));
            Assert.Equal(1.0, BitConverter.ToDouble(fxt, 728 + 32));

            // The hst file goes to history/<server> under the mapped name, with 401 at offset 0,
            // 60 at 80 and 5 at 84.
            byte[] hst = File.ReadAllBytes(Path.Combine(data, "history", server, "GBPUSDx60.hst"));
            Assert.Equal(new[] { 401, 60, 5 }, new[] { BitConverter.ToInt32(hst, 0), BitConverter.ToInt32(hst, 80), BitConverter.ToInt32(hst, 84) });
            Assert.Equal("GBPUSDx", System.Text.Encoding.ASCII.GetString(hst, 68, 12).TrimEnd('\0'));
            // Two 60-byte records follow the 148-byte header, one for each H1 bar.
            Assert.Equal(148 + 2 * 60, hst.Length);
            // Four doubles follow each record's 8-byte time, rounded to 5 places. For the 10:00
            // bar they are 1.0, 1.0005, 0.9999 and 1.0002.
            Assert.Equal(new[] { 1.0, 1.0005, 0.9999, 1.0002 }, Enumerable.Range(0, 4).Select(i => Math.Round(BitConverter.ToDouble(hst, 148 + 8 + 8 * i), 5)));
            Assert.Equal(hour10, BitConverter.ToInt64(hst, 148));
            // The second symbol has no mapping, so its file keeps the plain name.
            Assert.True(File.Exists(Path.Combine(data, "history", server, "USDJPY60.hst")));
        }
    }
}
