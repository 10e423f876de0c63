/*
 * Runs a history manager window: a category-filtered grid of history symbols with download and
 * export panels, and below it a bar grid and candlestick chart for one symbol over a chosen date
 * range and time frame. The constructor builds the controls, then InitForm loads dates and export
 * flags from the shared model settings, fills the combo boxes and finally sets _initialised; after
 * that, the picker, checkbox and model-combo handlers write each change back into those settings.
 * Load Data takes the first selected symbol, narrows the view dates to its stored range and asks a
 * TimeSeriesData object for bars; when that object raises OnDataAvailable, the handler binds the
 * bars to the grid and rebuilds the chart. When the license identifier is not 36 characters long,
 * each date picker is held to no earlier than one day after the moment 12 months before now.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.WinForms;
using DalraTra.Classes;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Data;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using SKColors = SkiaSharp.SKColors;

namespace DalraTra.Views
{
    /// <summary>
    /// The designer settings show it without a border or control box at a fixed 1920x1080 client
    /// size, with AutoScaleMode None, so every layout value is in raw pixels.
    /// </summary>
    public class History : Form
    {
        /// <summary>
        /// Shared instance from Model.GetInstance; every settings change in this form is written
        /// straight into it, with no local copy kept.
        /// </summary>
        private Model _model = Model.GetInstance();
        private BindingSource _bindingSourceSymbols = new BindingSource();
        /// <summary>
        /// Stays false until the last line of InitForm, so the ValueChanged and
        /// SelectedIndexChanged handlers that fire while InitForm fills the controls neither clamp
        /// dates nor write to settings.
        /// </summary>
        private bool _initialised = false;

        private BindingSource _bindingSourceTimeFrames = new BindingSource();
        /// <summary>
        /// Wraps _chartData for gridData; its DataSource is replaced each time a new set of bars
        /// arrives.
        /// </summary>
        private BindingSource _bindingSourceBarData = new BindingSource();

        /// <summary>
        /// Symbol whose bars are viewed: the first history symbol after InitForm, then the first
        /// selected row each time Load Data is clicked.
        /// </summary>
        private ObjHistorySymbol _symbol = null;

        /// <summary>
        /// A single loader reused for every load; its Busy flag is checked before another load
        /// starts, and its Symbol supplies the price precision for the chart.
        /// </summary>
        private TimeSeriesData _barData = new TimeSeriesData();
        /// <summary>
        /// Bars returned by GetData for the view range; null until the first load finishes, which
        /// updateChart checks before drawing.
        /// </summary>
        private List<ObjTimeSeriesBar> _chartData = null;
        private int _zoom = 50;
        /// <summary>
        /// Bar length of the selected view time frame as returned by TimeFrameTypes.FromName, the
        /// same value updateChart treats as minutes.
        /// </summary>
        private int _timeFrame = 1;

        /// <summary>
        /// Supplies the model type list to cmbModel.
        /// </summary>
        private BindingSource _bindingSourceModel = new BindingSource();

        /// <summary>
        /// One instance reused for every export of every selected symbol.
        /// </summary>
        private ExportManager _exportManager = new ExportManager();

        /// <summary>
        /// Symbols of the selected category, sorted by name; grdSymbols is bound to this object,
        /// and category changes refill it in place rather than replacing it.
        /// </summary>
        private BindingList<ObjHistorySymbol> _filteredSymbols = new BindingList<ObjHistorySymbol>();

        /// <summary>
        /// Designer container, released by Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView grdSymbols;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView gridData;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cmbTimeFrame;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker datePickerViewTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker datePickerViewFrom;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker datePickerExportEnd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker datePickerExportStart;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker datePickerStart;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.CheckBox chkMN1;
        private System.Windows.Forms.CheckBox chkW1;
        private System.Windows.Forms.CheckBox chkD1;
        private System.Windows.Forms.CheckBox chkH4;
        private System.Windows.Forms.CheckBox chkH1;
        private System.Windows.Forms.CheckBox chkM30;
        private System.Windows.Forms.CheckBox chkM15;
        private System.Windows.Forms.CheckBox chkM5;
        private System.Windows.Forms.CheckBox chkM1;
        private System.Windows.Forms.Button btnLoadData;
        private System.Windows.Forms.Button btnMapping;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.ComboBox cmbCategory;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cmbModel;
        private LiveChartsCore.SkiaSharpView.WinForms.CartesianChart lChart;

        public History()
        {
            InitializeComponent();

            // The designer sets Text to "Strategy"; it is replaced here once the controls exist.
            Text = "History Manager";

            InitForm();
        }

        /// <summary>
        /// Fills every control from the model and wires the handlers the designer does not. Order
        /// matters: dates are set before the license clamp, SetupSymbolGrid binds the empty list
        /// before the category combo fills it, and _initialised is set only at the very end.
        /// </summary>
        private void InitForm()
        {
            // Both grids are switched to double buffering through GeneralUtils before any data is
            // bound to them.
            GeneralUtils.DoubleBufferedGrid(grdSymbols, true);
            GeneralUtils.DoubleBufferedGrid(gridData, true);
            // Mono builds the grid's columns again when the form is first shown
            Load += (s, e) => SetupSymbolGrid();

            // Settings store dates as zero-padded yyyy-MM-dd text, the same form the ValueChanged
            // handlers write back; fixed offsets 0, 5 and 8 read year, month and day, so month
            // "03" and day "07" parse to 3 and 7. A shorter or non-numeric string throws here.
            string tempDate = _model.settings.downloadStartDate;
            int year = int.Parse(tempDate.Substring(0, 4));
            int month = int.Parse(tempDate.Substring(5, 2));
            int day = int.Parse(tempDate.Substring(8, 2));
            // Assigning Value fires datePickerStart_ValueChanged, which does nothing yet because
            // _initialised is still false; a year outside the picker's MinDate and MaxDate throws.
            datePickerStart.Value = new DateTime(year, month, day);

            tempDate = _model.settings.exportStartDate;
            year = int.Parse(tempDate.Substring(0, 4));
            month = int.Parse(tempDate.Substring(5, 2));
            day = int.Parse(tempDate.Substring(8, 2));
            datePickerExportStart.Value = new DateTime(year, month, day);

            tempDate = _model.settings.exportEndDate;
            year = int.Parse(tempDate.Substring(0, 4));
            month = int.Parse(tempDate.Substring(5, 2));
            day = int.Parse(tempDate.Substring(8, 2));
            datePickerExportEnd.Value = new DateTime(year, month, day);

            // With an identifier that is not 36 characters long, each of the three settings-backed
            // pickers that falls before now minus 12 months is raised to that moment plus one day.
            // The comparison uses full ticks, so the time of day counts. Because _initialised is
            // false, the raised value is not written back to settings here; that happens only when
            // the user next changes the picker.
            if (_model.license.identifier.Length != 36)
            {
                DateTime dtMin = DateTime.Now;
                dtMin = dtMin.AddMonths(-12);

                if (datePickerStart.Value.Ticks < dtMin.Ticks)
                {
                    dtMin = dtMin.AddDays(1);
                    datePickerStart.Value = dtMin;
                }

                dtMin = DateTime.Now;
                dtMin = dtMin.AddMonths(-12);

                if (datePickerExportStart.Value.Ticks < dtMin.Ticks)
                {
                    dtMin = dtMin.AddDays(1);
                    datePickerExportStart.Value = dtMin;
                }

                dtMin = DateTime.Now;
                dtMin = dtMin.AddMonths(-12);

                if (datePickerExportEnd.Value.Ticks < dtMin.Ticks)
                {
                    dtMin = dtMin.AddDays(1);
                    datePickerExportEnd.Value = dtMin;
                }
            }

            // Each assignment fires its CheckedChanged handler, which has no _initialised guard
            // and writes the same value straight back to settings.
            chkM1.Checked = _model.settings.exportM1;
            chkM5.Checked = _model.settings.exportM5;
            chkM15.Checked = _model.settings.exportM15;
            chkM30.Checked = _model.settings.exportM30;
            chkH1.Checked = _model.settings.exportH1;
            chkH4.Checked = _model.settings.exportH4;
            chkD1.Checked = _model.settings.exportD1;
            chkW1.Checked = _model.settings.exportW1;
            chkMN1.Checked = _model.settings.exportMN;

            // First binding while _filteredSymbols is still empty; SetupSymbolGrid looks columns
            // up by name, so they must already be generated from the list's item type.
            SetupSymbolGrid();

            // Only M1 through D1 are offered for viewing, seven entries in ascending order, while
            // the export panel also has W1 and MN1 boxes. The names from FromIdx are turned back
            // into values with FromName when a load starts.
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M1));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M5));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M15));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M30));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.H1));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.H4));
            _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.D1));

            cmbTimeFrame.DataSource = _bindingSourceTimeFrames;
            // Selects the first entry, M1, so a time frame is always chosen before Load Data can
            // read SelectedItem.
            cmbTimeFrame.SelectedIndex = 0;

            // Wired here rather than in InitializeComponent; the handler reads the column index of
            // each cell gridData formats.
            gridData.CellFormatting += OnDataFormattingHandler;

            // With an empty history, _symbol stays null and the view pickers keep their designer
            // values.
            if (_model.history.symbols.Count > 0)
            {
                _symbol = _model.history.symbols[0];
            }

            if (_symbol != null)
            {
                // An end year of 2000 or earlier is taken as no stored data. Otherwise the view
                // range becomes the two days up to the symbol's last date with the time dropped:
                // an end on day 10 gives From day 8 and To day 10.
                if (_symbol.end.Year > 2000)
                {
                    datePickerViewTo.Value = new DateTime(_symbol.end.Year, _symbol.end.Month, _symbol.end.Day);
                    datePickerViewFrom.Value = datePickerViewTo.Value.AddDays(-2);
                }
            }

            // Hide chart
            lChart.Visible = false;

            List<string> list = SymbolCategories.categories;

            // Clearing DataSource first makes the combo rebind even if the same list object is
            // assigned again.
            cmbCategory.DataSource = null;
            cmbCategory.DataSource = list;

            // Index 3 is the fourth category, so the list must hold at least four entries or this
            // throws. The assignment fires cmbCategory_SelectedIndexChanged, which fills
            // _filteredSymbols and rebinds the symbol grid.
            cmbCategory.SelectedIndex = 3;

            _bindingSourceModel.DataSource = MT4ModelTypes.modelTypes;

            cmbModel.DataSource = (_bindingSourceModel);
            cmbModel.ValueMember = "label";

            // Selecting the stored type fires cmbModel_SelectedIndexChanged, which ignores it
            // because _initialised is still false, so startup never rewrites the setting.
            cmbModel.SelectedItem = MT4ModelTypes.GetType(_model.settings.mt4ModelType);

            // From here on, the handlers clamp dates and write user changes to settings.
            _initialised = true;
        }

        /// <summary>
        /// Rebinds grdSymbols to _filteredSymbols and reapplies column visibility and headers. It
        /// runs at startup, on the form's Load and after every category change, because resetting
        /// DataSource regenerates the columns and loses the earlier settings. Each named column
        /// must exist on ObjHistorySymbol, or the indexer returns null and the property access
        /// throws.
        /// </summary>
        private void SetupSymbolGrid()
        {
            // Setting null first forces the columns to be regenerated even when the same list is
            // assigned again.
            grdSymbols.DataSource = null;
            grdSymbols.DataSource = _filteredSymbols;

            grdSymbols.Columns["initialised"].Visible = false;
            grdSymbols.Columns["downloading"].Visible = false;
            grdSymbols.Columns["multiplier"].Visible = false;
            grdSymbols.Columns["swapType"].Visible = false;
            grdSymbols.Columns["marginCalcMode"].Visible = false;
            grdSymbols.Columns["profitMode"].Visible = false;
            grdSymbols.Columns["lotSize"].Visible = false;
            grdSymbols.Columns["point"].Visible = false;
            grdSymbols.Columns["tickValue"].Visible = false;
            grdSymbols.Columns["current"].Visible = false;
            grdSymbols.Columns["category"].Visible = false;

            grdSymbols.Columns["name"].HeaderText = "Symbol";
            grdSymbols.Columns["desc"].HeaderText = "Description";
            grdSymbols.Columns["days"].HeaderText = "Days";
            grdSymbols.Columns["start"].HeaderText = "Start";
            grdSymbols.Columns["end"].HeaderText = "End";
            grdSymbols.Columns["status"].HeaderText = "Status";
            grdSymbols.Columns["digits"].HeaderText = "Digits";
            grdSymbols.Columns["currentStr"].HeaderText = "Current";
            grdSymbols.Columns["tickValueStr"].HeaderText = "Tick Value";
            grdSymbols.Columns["nameMapping"].HeaderText = "Mapping";

            grdSymbols.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            grdSymbols.ForeColor = SystemColors.ControlText;
            grdSymbols.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Clamps the download start date under the license rule, then stores it as zero-padded
        /// yyyy-MM-dd; month 3 and day 7 become "03" and "07". Setting Value inside the clamp
        /// re-enters this handler once, the new value passes the check, and both calls write the
        /// setting.
        /// </summary>
        private void datePickerStart_ValueChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                if (_model.license.identifier.Length != 36)
                {
                    DateTime dtMin = DateTime.Now;
                    dtMin = dtMin.AddMonths(-12);

                    if (datePickerStart.Value.Ticks < dtMin.Ticks)
                    {
                        dtMin = dtMin.AddDays(1);
                        datePickerStart.Value = dtMin;
                    }
                }

                _model.settings.downloadStartDate = datePickerStart.Value.Year.ToString() + "-" + datePickerStart.Value.Month.ToString().PadLeft(2, '0') + "-" + datePickerStart.Value.Day.ToString().PadLeft(2, '0');
            }

        }

        /// <summary>
        /// Mapping works on exactly one symbol, so zero or several selected rows disable the
        /// button.
        /// </summary>
        private void grdSymbols_SelectionChanged(object sender, EventArgs e)
        {
            btnMapping.Enabled = grdSymbols.SelectedRows.Count == 1;
        }

        /// <summary>
        /// Requests bars for _symbol over the view pickers' range at the selected time frame and
        /// leaves btnLoadData disabled, so BarDataOnDataAvailableHandler is the one to re-enable
        /// it. With no symbol, or while _barData is still busy, nothing is requested and the button
        /// is enabled again here.
        /// </summary>
        private void UpdateData()
        {
            if (_symbol != null)
            {
                DateTime dtEnd = _symbol.end;

                if (!_barData.Busy)
                {
                    lChart.Visible = false;

                    // Subscribes for a single notification; the handler unsubscribes itself, so
                    // repeated loads do not stack handlers.
                    _barData.OnDataAvailable += BarDataOnDataAvailableHandler;

                    // The combo text goes back through FromName, and the full picker values,
                    // including time of day, are passed as the range.
                    _barData.InitialiseData(_symbol, TimeFrameTypes.FromName(cmbTimeFrame.SelectedItem.ToString()), datePickerViewFrom.Value, datePickerViewTo.Value);
                    return;
                }
            }

            btnLoadData.Enabled = true;
        }

        private void OnDataFormattingHandler(object sender, DataGridViewCellFormattingEventArgs e)
        {
            int i = e.ColumnIndex;
        }

        /// <summary>
        /// Runs when _barData reports data. It unsubscribes first, takes the bars for the view
        /// range, rebinds gridData with readable columns, redraws the chart and re-enables Load
        /// Data.
        /// </summary>
        private void BarDataOnDataAvailableHandler()
        {
            _barData.OnDataAvailable -= BarDataOnDataAvailableHandler;

            // The pickers are read when the data arrives, not when the load started, so a change
            // made while loading changes the slice returned.
            _chartData = _barData.GetData(datePickerViewFrom.Value, datePickerViewTo.Value);

            _bindingSourceBarData.DataSource = _chartData;

            // Setting null first makes the grid regenerate its columns for the new list.
            gridData.DataSource = null;
            gridData.DataSource = _bindingSourceBarData;

            gridData.ForeColor = SystemColors.ControlText;

            gridData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            for (int i = 0; i < gridData.Columns.Count; i++)
            {
                // Only columns whose property name contains "Str" are kept, titled by removing
                // "Str" and upper-casing, so a property named OpenStr becomes "OPEN", and
                // "BIDVOLUME" is then shortened to "BID VOL". The others are removed, and i is
                // stepped back so the column that shifts into slot i is still checked.
                if (gridData.Columns[i].DataPropertyName.Contains("Str"))
                {
                    gridData.Columns[i].HeaderText = gridData.Columns[i].DataPropertyName.Replace("Str", "").ToUpper();
                    switch (gridData.Columns[i].HeaderText)
                    {
                        case "TIME":
                            gridData.Columns[i].MinimumWidth = 100;
                            break;

                        case "OPEN":
                        case "CLOSE":
                        case "HIGH":
                        case "LOW":
                            gridData.Columns[i].MinimumWidth = 80;
                            break;

                        case "BIDVOLUME":
                            gridData.Columns[i].MinimumWidth = 80;
                            gridData.Columns[i].HeaderText = "BID VOL";
                            break;

                        case "ASKVOLUME":
                            gridData.Columns[i].MinimumWidth = 80;
                            gridData.Columns[i].HeaderText = "ASK VOL";
                            break;
                    }
                }
                else
                {
                    // removed, not hidden: Mono's sideways scroll counts hidden columns too
                    gridData.Columns.RemoveAt(i--);
                }
            }

            // Drawn after the grid is set up; updateChart makes the chart visible itself when
            // there are bars.
            updateChart();

            // With no bars, the chart stays hidden as UpdateData left it.
            if (_chartData.Count > 0)
            {
                lChart.Visible = true;
            }

            btnLoadData.Enabled = true;
        }

        /// <summary>
        /// Replaces the chart's series and both axes with a candlestick series built from
        /// _chartData. It draws nothing until InitForm has finished, or while _chartData is null or
        /// empty.
        /// </summary>
        private void updateChart()
        {
            int i;
            int j;

            // X values are bar times in ticks, so the candle width is one bar's span in ticks: a
            // value of 5 from FromName gives 5 × 600,000,000 = 3,000,000,000 ticks.
            double candleWidth = TimeFrameTypes.FromName(cmbTimeFrame.SelectedItem.ToString()) * TimeSpan.FromMinutes(1).Ticks;

            // Zooming and panning act on the time axis only.
            lChart.ZoomMode = ZoomAndPanMode.X;

            if ((_chartData != null) && _initialised)
            {
                if (_chartData.Count > 0)
                {
                    ObservableCollection<FinancialPoint> candles = new ObservableCollection<FinancialPoint>();

                    string[] encogCandles = new string[_chartData.Count];

                    int interval = (int)Math.Round(_zoom / 10.0);
                    int progress = 0;

                    for (i = 0; i < _chartData.Count; i++)
                    {
                        // FinancialPoint takes date, high, open, close and low in that order; the
                        // tooltip reads them back as the secondary, primary, tertiary, quaternary
                        // and quinary coordinates, and the X coordinate is DateTime ticks, which
                        // is why both labelers rebuild a DateTime from it.
                        candles.Add(new FinancialPoint(_chartData[i].Time, _chartData[i].High, _chartData[i].Open, _chartData[i].Close, _chartData[i].Low));
                        progress++;
                    }

                    string yFormat;
                    // Price decimals follow the symbol's point: 0.01 shows two places, 0.001
                    // three, and any other point, such as 0.0001, five.
                    if (_barData.Symbol.point == 0.01)
                    {
                        yFormat = "0.00";
                    }
                    else if (_barData.Symbol.point == 0.001)
                    {
                        yFormat = "0.000";
                    }
                    else
                    {
                        yFormat = "0.00000";
                    }

                    // New arrays replace the previous load's series and axes instead of adding to
                    // them.
                    lChart.Series = new ISeries[]
                    {
                        #region Finance Series;
                        new CandlesticksSeries<FinancialPoint>
                        {
                            UpFill = new SolidColorPaint(SKColors.Blue),
                            UpStroke =  new SolidColorPaint(SKColors.CornflowerBlue){ StrokeThickness = 1 },
                            DownFill = new SolidColorPaint(SKColors.Red),
                            DownStroke = new SolidColorPaint(SKColors.Orange){ StrokeThickness = 1 },
                            Values = candles,
                            YToolTipLabelFormatter =
                                (chartPoint) => $"{new DateTime((long)chartPoint.Coordinate.SecondaryValue):dd/MM/yyyy HH:mm} O:{chartPoint.Coordinate.TertiaryValue.ToString(yFormat)} C:{chartPoint.Coordinate.QuaternaryValue.ToString(yFormat)} H:{chartPoint.Coordinate.PrimaryValue.ToString(yFormat)} L:{chartPoint.Coordinate.QuinaryValue.ToString(yFormat)}"
                        },
                        #endregion
                    };

                    // UnitWidth is set to one bar's span so each candle is sized to the time gap
                    // between bars on this tick-based axis.
                    lChart.XAxes = new Axis[]
                    {
                        new Axis
                        {
                            LabelsRotation = 0,
                            NameTextSize = 10,
                            TextSize = 8,
                            // Use the labeler property to transform the numeric value to the text to be shown
                            // in the X labels.
                            Labeler = (value) => new DateTime((long)value).ToString("dd/MM/yyyy HH:mm"),
                            UnitWidth = candleWidth,
                        },
                    };

                    lChart.YAxes = new Axis[]
                    {
                        new Axis
                        {
                            // The axis title uses _symbol.name, while the decimal format comes
                            // from _barData.Symbol.
                            Name = "Price / " + _symbol.name,
                            LabelsRotation = 0,
                            Labeler = (value) => value.ToString(yFormat),

                            TextSize = 8,
                            NameTextSize = 10,
                        }
                    };

                    lChart.Visible = true;
                }
            }
        }

        /// <summary>
        /// SelectedItem is cast to string, so the time frame list must hold strings or this cast
        /// throws.
        /// </summary>
        private void cmbTimeFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedPeriod = (string)cmbTimeFrame.SelectedItem;

            _timeFrame = TimeFrameTypes.FromName(selectedPeriod);
        }

        /// <summary>
        /// Only clamps; the view range is read from the picker when a load starts, so nothing is
        /// stored in settings.
        /// </summary>
        private void datePickerViewFrom_ValueChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                if (_model.license.identifier.Length != 36)
                {
                    DateTime dtMin = DateTime.Now;
                    dtMin = dtMin.AddMonths(-12);

                    if (datePickerViewFrom.Value.Ticks < dtMin.Ticks)
                    {
                        dtMin = dtMin.AddDays(1);
                        datePickerViewFrom.Value = dtMin;
                    }
                }
            }
        }

        /// <summary>
        /// Same clamp as the From picker, applied to the end of the view range.
        /// </summary>
        private void datePickerViewTo_ValueChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                if (_model.license.identifier.Length != 36)
                {
                    DateTime dtMin = DateTime.Now;
                    dtMin = dtMin.AddMonths(-12);

                    if (datePickerViewTo.Value.Ticks < dtMin.Ticks)
                    {
                        dtMin = dtMin.AddDays(1);
                        datePickerViewTo.Value = dtMin;
                    }
                }
            }
        }

        private void hScrollChart_ValueChanged(object sender, EventArgs e)
        {
        }

        private void hScrollChart_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Same clamp and yyyy-MM-dd write-back as the download start picker, for the export start
        /// setting.
        /// </summary>
        private void datePickerExportStart_ValueChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                if (_model.license.identifier.Length != 36)
                {
                    DateTime dtMin = DateTime.Now;
                    dtMin = dtMin.AddMonths(-12);

                    if (datePickerExportStart.Value.Ticks < dtMin.Ticks)
                    {
                        dtMin = dtMin.AddDays(1);
                        datePickerExportStart.Value = dtMin;
                    }
                }

                _model.settings.exportStartDate = datePickerExportStart.Value.Year.ToString() + "-" + datePickerExportStart.Value.Month.ToString().PadLeft(2, '0') + "-" + datePickerExportStart.Value.Day.ToString().PadLeft(2, '0');
            }
        }

        /// <summary>
        /// Same clamp and write-back for the export end setting.
        /// </summary>
        private void datePickerExportEnd_ValueChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                if (_model.license.identifier.Length != 36)
                {
                    DateTime dtMin = DateTime.Now;
                    dtMin = dtMin.AddMonths(-12);

                    if (datePickerExportEnd.Value.Ticks < dtMin.Ticks)
                    {
                        dtMin = dtMin.AddDays(1);
                        datePickerExportEnd.Value = dtMin;
                    }
                }

                _model.settings.exportEndDate = datePickerExportEnd.Value.Year.ToString() + "-" + datePickerExportEnd.Value.Month.ToString().PadLeft(2, '0') + "-" + datePickerExportEnd.Value.Day.ToString().PadLeft(2, '0');
            }
        }

        /// <summary>
        /// Each export time-frame checkbox writes its state straight into the matching settings
        /// flag, with no _initialised guard.
        /// </summary>
        private void chkM1_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportM1 = chkM1.Checked;
        }

        private void chkM5_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportM5 = chkM5.Checked;
        }

        private void chkM15_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportM15 = chkM15.Checked;
        }

        private void chkM30_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportM30 = chkM30.Checked;
        }

        private void chkH1_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportH1 = chkH1.Checked;
        }

        private void chkH4_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportH4 = chkH4.Checked;
        }

        private void chkD1_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportD1 = chkD1.Checked;
        }

        private void chkW1_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportW1 = chkW1.Checked;
        }

        private void chkMN1_CheckedChanged(object sender, EventArgs e)
        {
            _model.settings.exportMN = chkMN1.Checked;
        }

        /// <summary>
        /// Applies the license date floor again to both export pickers, then exports each selected
        /// symbol over the export range, one after another. Rows are resolved through their "name"
        /// cell and GetSymbolByName, and names that are not found are skipped without a message.
        /// With no selection, a message box asks for one.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (_model.license.identifier.Length != 36)
            {
                DateTime dtMin = DateTime.Now;
                dtMin = dtMin.AddMonths(-12);

                if (datePickerExportEnd.Value.Ticks < dtMin.Ticks)
                {
                    dtMin = dtMin.AddDays(1);
                    datePickerExportEnd.Value = dtMin;
                }

                if (datePickerExportStart.Value.Ticks < dtMin.Ticks)
                {
                    dtMin = dtMin.AddDays(1);
                    datePickerExportStart.Value = dtMin;
                }
            }

            if (grdSymbols.SelectedRows.Count > 0)
            {
                for (int i = 0; i < grdSymbols.SelectedRows.Count; i++)
                {
                    int index = grdSymbols.SelectedRows[i].Index;

                    if (index > -1)
                    {
                        string symbolName = grdSymbols.Rows[index].Cells["name"].Value.ToString();

                        ObjHistorySymbol symbol = _model.history.GetSymbolByName(symbolName);

                        if (symbol != null)
                        {
                            _exportManager.MT4Export(symbol, datePickerExportStart.Value, datePickerExportEnd.Value, true);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select symbols to export.");
            }
        }

        /// <summary>
        /// Asks the shared history to download each selected symbol from the download start date;
        /// .Date drops the time of day. Symbols are resolved by the "name" cell as in export, and
        /// unknown names are skipped.
        /// </summary>
        private void btnDownload_Click_1(object sender, EventArgs e)
        {
            if (grdSymbols.SelectedRows.Count > 0)
            {
                for (int i = 0; i < grdSymbols.SelectedRows.Count; i++)
                {
                    int index = grdSymbols.SelectedRows[i].Index;

                    if (index > -1)
                    {
                        string symbolName = grdSymbols.Rows[index].Cells["name"].Value.ToString();

                        ObjHistorySymbol symbol = _model.history.GetSymbolByName(symbolName);

                        if (symbol != null)
                        {
                            _model.history.DownloadSymbol(datePickerStart.Value.Date, false, symbol);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select symbols to download.");
            }
        }

        /// <summary>
        /// Disables the button while a load runs; it is enabled again here, in UpdateData, or in
        /// BarDataOnDataAvailableHandler once the bars arrive. Only the first selected row is
        /// loaded, and the view range is first narrowed to the symbol's stored data.
        /// </summary>
        private void btnLoadData_Click(object sender, EventArgs e)
        {
            btnLoadData.Enabled = false;

            // Mono keeps its sideways scroll when the grid is emptied, and then cannot paint it;
            // moving to the first cell scrolls back, and a grid without rows is left as it is
            // until the new bars are bound
            if (gridData.Rows.Count > 0)
            {
                gridData.CurrentCell = gridData[0, 0];
                gridData.DataSource = null;
            }

            lChart.Visible = false;

            if (grdSymbols.SelectedRows.Count > 0)
            {
                int index = grdSymbols.SelectedRows[0].Index;

                if (index > -1)
                {
                    string symbolName = grdSymbols.Rows[index].Cells["name"].Value.ToString();

                    // Replaces the viewed symbol, so the chart title and the next load both use
                    // this one.
                    _symbol = _model.history.GetSymbolByName(symbolName);

                    int year = _symbol.end.Year;
                    int month = _symbol.end.Month;
                    int day = _symbol.end.Day;

                    // Moves To back only: data ending on day 5 with To on day 9 sets To to day 5,
                    // while To on day 3 stays. Years of 2000 or earlier mean no stored end.
                    if (year > 2000)
                    {
                        DateTime dtEnd = new DateTime(year, month, day);

                        if (dtEnd.Ticks < datePickerViewTo.Value.Ticks)
                        {
                            datePickerViewTo.Value = dtEnd;
                        }
                    }

                    year = _symbol.start.Year;
                    month = _symbol.start.Month;
                    day = _symbol.start.Day;

                    // Moves From forward only, to the stored start date; these assignments fire
                    // the view pickers' handlers, which may raise the values again under the
                    // license rule.
                    if (year > 2000)
                    {
                        DateTime dtStart = new DateTime(year, month, day);

                        if (dtStart.Ticks > datePickerViewFrom.Value.Ticks)
                        {
                            datePickerViewFrom.Value = dtStart;
                        }
                    }

                    UpdateData();
                    return;
                }
            }

            btnLoadData.Enabled = true;
        }

        /// <summary>
        /// Opens the mapping popup modally for the single selected symbol. selectedSymbol is set
        /// before init is called, and the form is disposed once ShowDialog returns, since a form
        /// shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void btnMapping_Click(object sender, EventArgs e)
        {
            if (grdSymbols.SelectedRows.Count == 1)
            {
                int index = grdSymbols.SelectedRows[0].Index;

                if (index > -1)
                {
                    string symbolName = grdSymbols.Rows[index].Cells["name"].Value.ToString();

                    ObjHistorySymbol symbol = _model.history.GetSymbolByName(symbolName);

                    if (symbol != null)
                    {
                        var form = new DalraTra.PopupWindows.PopupWindowSymbolMapping
                        {
                            selectedSymbol = symbol
                        };

                        form.init();

                        form.ShowDialog();
                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Unbinds the grid, refills _filteredSymbols with symbols whose category equals the
        /// selected text, sorts them by name with string.CompareTo, and rebinds through
        /// SetupSymbolGrid. Unbinding first keeps the grid from reacting to each Clear and Add.
        /// </summary>
        private void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            grdSymbols.DataSource = null;

            // With nothing selected, as gives null, and only symbols whose category is null then
            // match.
            string category = cmbCategory.SelectedItem as string;

            _filteredSymbols.Clear();

            List<ObjHistorySymbol> list = new List<ObjHistorySymbol>();
            for (int i = 0; i < _model.history.symbols.Count; i++)
            {
                if (_model.history.symbols[i].category == category)
                {
                    list.Add(_model.history.symbols[i]);
                }
            }

            // Sort the list by name
            list.Sort((ObjHistorySymbol u1, ObjHistorySymbol u2) => u1.name.CompareTo(u2.name));

            for (int i = 0; i < list.Count; i++)
            {
                _filteredSymbols.Add(list[i]);
            }

            SetupSymbolGrid();
        }

        /// <summary>
        /// After startup, stores the chosen model type's id in settings; a null selection changes
        /// nothing.
        /// </summary>
        private void cmbModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised)
            {
                // get type
                ObjMT4ModelType type = (ObjMT4ModelType)cmbModel.SelectedItem;

                if (type != null)
                {
                    _model.settings.mt4ModelType = type.id;
                }
            }
        }

        /// <summary>
        /// Releases the designer components, then lets the base Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates, positions and wires every control. The grids' columns are not defined here;
        /// they are generated when data is bound. All five date pickers have fixed MinDate and
        /// MaxDate bounds, so a stored setting outside them makes InitForm throw when it assigns
        /// Value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(History));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.btnMapping = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbModel = new System.Windows.Forms.ComboBox();
            this.chkMN1 = new System.Windows.Forms.CheckBox();
            this.chkW1 = new System.Windows.Forms.CheckBox();
            this.chkD1 = new System.Windows.Forms.CheckBox();
            this.chkH4 = new System.Windows.Forms.CheckBox();
            this.chkH1 = new System.Windows.Forms.CheckBox();
            this.chkM30 = new System.Windows.Forms.CheckBox();
            this.chkM15 = new System.Windows.Forms.CheckBox();
            this.chkM5 = new System.Windows.Forms.CheckBox();
            this.chkM1 = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.datePickerExportEnd = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.datePickerExportStart = new System.Windows.Forms.DateTimePicker();
            this.btnExport = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.datePickerStart = new System.Windows.Forms.DateTimePicker();
            this.btnDownload = new System.Windows.Forms.Button();
            this.grdSymbols = new System.Windows.Forms.DataGridView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLoadData = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.datePickerViewTo = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.datePickerViewFrom = new System.Windows.Forms.DateTimePicker();
            this.cmbTimeFrame = new System.Windows.Forms.ComboBox();
            this.gridData = new System.Windows.Forms.DataGridView();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lChart = new LiveChartsCore.SkiaSharpView.WinForms.CartesianChart();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSymbols)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblCategory);
            this.groupBox1.Controls.Add(this.cmbCategory);
            this.groupBox1.Controls.Add(this.btnMapping);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.grdSymbols);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1896, 403);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Symbols";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Location = new System.Drawing.Point(6, 25);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(58, 15);
            this.lblCategory.TabIndex = 17;
            this.lblCategory.Text = "Category:";
            // 
            // cmbCategory
            // 
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new System.Drawing.Point(64, 22);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(216, 23);
            this.cmbCategory.TabIndex = 16;
            this.cmbCategory.SelectedIndexChanged += new System.EventHandler(this.cmbCategory_SelectedIndexChanged);
            // 
            // btnMapping
            // 
            this.btnMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMapping.Location = new System.Drawing.Point(1655, 19);
            this.btnMapping.Name = "btnMapping";
            this.btnMapping.Size = new System.Drawing.Size(105, 24);
            this.btnMapping.TabIndex = 7;
            this.btnMapping.Text = "Mapping";
            this.btnMapping.UseVisualStyleBackColor = true;
            this.btnMapping.Click += new System.EventHandler(this.btnMapping_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.cmbModel);
            this.groupBox4.Controls.Add(this.chkMN1);
            this.groupBox4.Controls.Add(this.chkW1);
            this.groupBox4.Controls.Add(this.chkD1);
            this.groupBox4.Controls.Add(this.chkH4);
            this.groupBox4.Controls.Add(this.chkH1);
            this.groupBox4.Controls.Add(this.chkM30);
            this.groupBox4.Controls.Add(this.chkM15);
            this.groupBox4.Controls.Add(this.chkM5);
            this.groupBox4.Controls.Add(this.chkM1);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.datePickerExportEnd);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.datePickerExportStart);
            this.groupBox4.Controls.Add(this.btnExport);
            this.groupBox4.Location = new System.Drawing.Point(1775, 115);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(115, 290);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Export";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 216);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(44, 15);
            this.label11.TabIndex = 28;
            this.label11.Text = "Model:";
            // 
            // cmbModel
            // 
            this.cmbModel.FormattingEnabled = true;
            this.cmbModel.Location = new System.Drawing.Point(5, 232);
            this.cmbModel.Name = "cmbModel";
            this.cmbModel.Size = new System.Drawing.Size(105, 23);
            this.cmbModel.TabIndex = 27;
            this.cmbModel.SelectedIndexChanged += new System.EventHandler(this.cmbModel_SelectedIndexChanged);
            // 
            // chkMN1
            // 
            this.chkMN1.AutoSize = true;
            this.chkMN1.Location = new System.Drawing.Point(9, 196);
            this.chkMN1.Name = "chkMN1";
            this.chkMN1.Size = new System.Drawing.Size(52, 19);
            this.chkMN1.TabIndex = 18;
            this.chkMN1.Text = "MN1";
            this.chkMN1.UseVisualStyleBackColor = true;
            this.chkMN1.CheckedChanged += new System.EventHandler(this.chkMN1_CheckedChanged);
            // 
            // chkW1
            // 
            this.chkW1.AutoSize = true;
            this.chkW1.Location = new System.Drawing.Point(55, 173);
            this.chkW1.Name = "chkW1";
            this.chkW1.Size = new System.Drawing.Size(43, 19);
            this.chkW1.TabIndex = 17;
            this.chkW1.Text = "W1";
            this.chkW1.UseVisualStyleBackColor = true;
            this.chkW1.CheckedChanged += new System.EventHandler(this.chkW1_CheckedChanged);
            // 
            // chkD1
            // 
            this.chkD1.AutoSize = true;
            this.chkD1.Location = new System.Drawing.Point(9, 173);
            this.chkD1.Name = "chkD1";
            this.chkD1.Size = new System.Drawing.Size(40, 19);
            this.chkD1.TabIndex = 16;
            this.chkD1.Text = "D1";
            this.chkD1.UseVisualStyleBackColor = true;
            this.chkD1.CheckedChanged += new System.EventHandler(this.chkD1_CheckedChanged);
            // 
            // chkH4
            // 
            this.chkH4.AutoSize = true;
            this.chkH4.Location = new System.Drawing.Point(55, 150);
            this.chkH4.Name = "chkH4";
            this.chkH4.Size = new System.Drawing.Size(41, 19);
            this.chkH4.TabIndex = 15;
            this.chkH4.Text = "H4";
            this.chkH4.UseVisualStyleBackColor = true;
            this.chkH4.CheckedChanged += new System.EventHandler(this.chkH4_CheckedChanged);
            // 
            // chkH1
            // 
            this.chkH1.AutoSize = true;
            this.chkH1.Location = new System.Drawing.Point(9, 150);
            this.chkH1.Name = "chkH1";
            this.chkH1.Size = new System.Drawing.Size(41, 19);
            this.chkH1.TabIndex = 14;
            this.chkH1.Text = "H1";
            this.chkH1.UseVisualStyleBackColor = true;
            this.chkH1.CheckedChanged += new System.EventHandler(this.chkH1_CheckedChanged);
            // 
            // chkM30
            // 
            this.chkM30.AutoSize = true;
            this.chkM30.Location = new System.Drawing.Point(56, 127);
            this.chkM30.Name = "chkM30";
            this.chkM30.Size = new System.Drawing.Size(49, 19);
            this.chkM30.TabIndex = 13;
            this.chkM30.Text = "M30";
            this.chkM30.UseVisualStyleBackColor = true;
            this.chkM30.CheckedChanged += new System.EventHandler(this.chkM30_CheckedChanged);
            // 
            // chkM15
            // 
            this.chkM15.AutoSize = true;
            this.chkM15.Location = new System.Drawing.Point(9, 127);
            this.chkM15.Name = "chkM15";
            this.chkM15.Size = new System.Drawing.Size(49, 19);
            this.chkM15.TabIndex = 12;
            this.chkM15.Text = "M15";
            this.chkM15.UseVisualStyleBackColor = true;
            this.chkM15.CheckedChanged += new System.EventHandler(this.chkM15_CheckedChanged);
            // 
            // chkM5
            // 
            this.chkM5.AutoSize = true;
            this.chkM5.Location = new System.Drawing.Point(56, 104);
            this.chkM5.Name = "chkM5";
            this.chkM5.Size = new System.Drawing.Size(43, 19);
            this.chkM5.TabIndex = 11;
            this.chkM5.Text = "M5";
            this.chkM5.UseVisualStyleBackColor = true;
            this.chkM5.CheckedChanged += new System.EventHandler(this.chkM5_CheckedChanged);
            // 
            // chkM1
            // 
            this.chkM1.AutoSize = true;
            this.chkM1.Location = new System.Drawing.Point(9, 104);
            this.chkM1.Name = "chkM1";
            this.chkM1.Size = new System.Drawing.Size(43, 19);
            this.chkM1.TabIndex = 10;
            this.chkM1.Text = "M1";
            this.chkM1.UseVisualStyleBackColor = true;
            this.chkM1.CheckedChanged += new System.EventHandler(this.chkM1_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 58);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "End Date:";
            // 
            // datePickerExportEnd
            // 
            this.datePickerExportEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.datePickerExportEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePickerExportEnd.Location = new System.Drawing.Point(5, 77);
            this.datePickerExportEnd.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.datePickerExportEnd.MinDate = new System.DateTime(2003, 1, 1, 0, 0, 0, 0);
            this.datePickerExportEnd.Name = "datePickerExportEnd";
            this.datePickerExportEnd.Size = new System.Drawing.Size(105, 23);
            this.datePickerExportEnd.TabIndex = 8;
            this.datePickerExportEnd.ValueChanged += new System.EventHandler(this.datePickerExportEnd_ValueChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 15);
            this.label4.TabIndex = 7;
            this.label4.Text = "Start Date:";
            // 
            // datePickerExportStart
            // 
            this.datePickerExportStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.datePickerExportStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePickerExportStart.Location = new System.Drawing.Point(5, 35);
            this.datePickerExportStart.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.datePickerExportStart.MinDate = new System.DateTime(2003, 1, 1, 0, 0, 0, 0);
            this.datePickerExportStart.Name = "datePickerExportStart";
            this.datePickerExportStart.Size = new System.Drawing.Size(105, 23);
            this.datePickerExportStart.TabIndex = 6;
            this.datePickerExportStart.ValueChanged += new System.EventHandler(this.datePickerExportStart_ValueChanged);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(5, 259);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(105, 24);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.datePickerStart);
            this.groupBox3.Controls.Add(this.btnDownload);
            this.groupBox3.Location = new System.Drawing.Point(1775, 19);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(115, 90);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Download";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 15);
            this.label1.TabIndex = 7;
            this.label1.Text = "Start Date:";
            // 
            // datePickerStart
            // 
            this.datePickerStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.datePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePickerStart.Location = new System.Drawing.Point(5, 35);
            this.datePickerStart.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.datePickerStart.MinDate = new System.DateTime(2003, 1, 1, 0, 0, 0, 0);
            this.datePickerStart.Name = "datePickerStart";
            this.datePickerStart.Size = new System.Drawing.Size(105, 23);
            this.datePickerStart.TabIndex = 6;
            this.datePickerStart.ValueChanged += new System.EventHandler(this.datePickerStart_ValueChanged);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.Location = new System.Drawing.Point(5, 61);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(105, 24);
            this.btnDownload.TabIndex = 5;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click_1);
            // 
            // grdSymbols
            // 
            this.grdSymbols.AllowUserToAddRows = false;
            this.grdSymbols.AllowUserToDeleteRows = false;
            this.grdSymbols.AllowUserToResizeRows = false;
            this.grdSymbols.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdSymbols.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdSymbols.Location = new System.Drawing.Point(6, 54);
            this.grdSymbols.Name = "grdSymbols";
            this.grdSymbols.ReadOnly = true;
            this.grdSymbols.RowHeadersVisible = false;
            this.grdSymbols.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdSymbols.Size = new System.Drawing.Size(1763, 343);
            this.grdSymbols.TabIndex = 1;
            this.grdSymbols.SelectionChanged += new System.EventHandler(this.grdSymbols_SelectionChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.tableLayoutPanel1);
            this.groupBox2.Location = new System.Drawing.Point(12, 415);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(1896, 653);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Data";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1884, 628);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnLoadData);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.datePickerViewTo);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.datePickerViewFrom);
            this.panel1.Controls.Add(this.cmbTimeFrame);
            this.panel1.Controls.Add(this.gridData);
            this.panel1.Controls.Add(this.lblSymbol);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(936, 622);
            this.panel1.TabIndex = 0;
            // 
            // btnLoadData
            // 
            this.btnLoadData.Location = new System.Drawing.Point(364, 23);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(105, 24);
            this.btnLoadData.TabIndex = 9;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = true;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(254, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "To:";
            // 
            // datePickerViewTo
            // 
            this.datePickerViewTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePickerViewTo.Location = new System.Drawing.Point(253, 27);
            this.datePickerViewTo.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.datePickerViewTo.MinDate = new System.DateTime(2003, 1, 1, 0, 0, 0, 0);
            this.datePickerViewTo.Name = "datePickerViewTo";
            this.datePickerViewTo.Size = new System.Drawing.Size(105, 23);
            this.datePickerViewTo.TabIndex = 7;
            this.datePickerViewTo.ValueChanged += new System.EventHandler(this.datePickerViewTo_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(143, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "From:";
            // 
            // datePickerViewFrom
            // 
            this.datePickerViewFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePickerViewFrom.Location = new System.Drawing.Point(142, 27);
            this.datePickerViewFrom.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.datePickerViewFrom.MinDate = new System.DateTime(2003, 1, 1, 0, 0, 0, 0);
            this.datePickerViewFrom.Name = "datePickerViewFrom";
            this.datePickerViewFrom.Size = new System.Drawing.Size(105, 23);
            this.datePickerViewFrom.TabIndex = 5;
            this.datePickerViewFrom.ValueChanged += new System.EventHandler(this.datePickerViewFrom_ValueChanged);
            // 
            // cmbTimeFrame
            // 
            this.cmbTimeFrame.FormattingEnabled = true;
            this.cmbTimeFrame.Location = new System.Drawing.Point(15, 26);
            this.cmbTimeFrame.Name = "cmbTimeFrame";
            this.cmbTimeFrame.Size = new System.Drawing.Size(121, 23);
            this.cmbTimeFrame.TabIndex = 2;
            this.cmbTimeFrame.SelectedIndexChanged += new System.EventHandler(this.cmbTimeFrame_SelectedIndexChanged);
            // 
            // gridData
            // 
            this.gridData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridData.Location = new System.Drawing.Point(15, 53);
            this.gridData.MultiSelect = false;
            this.gridData.Name = "gridData";
            this.gridData.ReadOnly = true;
            this.gridData.RowHeadersVisible = false;
            this.gridData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridData.Size = new System.Drawing.Size(905, 553);
            this.gridData.TabIndex = 1;
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new System.Drawing.Point(12, 10);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(72, 15);
            this.lblSymbol.TabIndex = 0;
            this.lblSymbol.Text = "Time Frame:";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.lChart);
            this.panel2.Location = new System.Drawing.Point(945, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(936, 622);
            this.panel2.TabIndex = 1;
            // 
            // lChart
            // 
            this.lChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lChart.Location = new System.Drawing.Point(3, 3);
            this.lChart.Name = "lChart";
            this.lChart.Size = new System.Drawing.Size(926, 616);
            this.lChart.TabIndex = 2;
            // 
            // History
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1920, 1080);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "History";
            this.Text = "Strategy";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSymbols)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
