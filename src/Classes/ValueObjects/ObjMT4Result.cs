/*
 * Holds the statistics of one trade-history result, rebuilds them from a list of orders and price
 * bars, and stores the whole object as JSON. CalcResult replays the orders bar by bar and fills
 * the balance, drawdown, win/loss and streak figures and the accountResults curve. It then calls
 * CalculateSharpeRatio and CalculateAverageMonthlyReturn, which read the orders and accountResults
 * it has just built. Save and Load write and read the same field names. Shrink saves the object to
 * a temp file named by uid and empties the two big lists, and Expand reads them back. The many
 * *Str properties format the raw values for display.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using Newtonsoft.Json;

namespace DalraTra.Classes.ValueObjects
{
    /// <summary>
    /// An instance is either expanded, with orders and accountResults in memory, or shrunk, with
    /// them held in a temp file that is named by uid. The *Str properties format with the current
    /// culture, so the decimal separator follows the machine's settings.
    /// </summary>
    public class ObjMT4Result
    {

        private Guid _uid;
        private int _id;
        private int _thread;

        /// <summary>
        /// Shared model instance. Shrink and Expand read its tmpPath, and Load resolves the saved
        /// symbol name through its history.
        /// </summary>
        private Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// True while orders and accountResults are in memory. Shrink sets it false and Expand sets
        /// it back. This keeps Expand from loading the temp file twice and doubling the lists.
        /// </summary>
        private bool _expanded = true;

        private string _report = ""; 
        private string _log = ""; 
        private string _filename = ""; 

        /// <summary>
        /// Must be set before CalcResult runs, because the pip calculations divide by its point
        /// value.
        /// </summary>
        private ObjHistorySymbol _symbol; 
        private int _timeFrame;
        private double _initialBalance; 
        private double _balance; 
        private double _profit; 
        private double _pointsPerTrade; 
        private double _quality;  
        private double _commission;  
        private int _totalTrades = 0; 
        private double _grossProfit = 0; 
        private double _grossLoss = 0; 
        private double _drawDown = 0; 
        private double _drawDownPercent = 0; 
        private double _equityDrawDown; 
        private double _equityDrawDownPercent = 0; 
        private int _spread = 0; 
        private long _ticksModelled = 0; 
        private int _shortWins = 0;
        private int _shortLosses = 0;
        private int _longWins = 0;
        private int _longLosses = 0;
        private int _losses = 0;
        private int _wins = 0;
        private double _winP = 0; 
        private double _lossP = 0; 
        private int _consecutiveLosses = 0; 
        private int _consecutiveWins = 0; 
        private double _consecutiveLossesValue = 0; 
        private double _consecutiveWinsValue = 0;

        private double _sharpeRatio = 0;
        private double _avgMonthlyReturn = 0;

        /// <summary>
        /// Written and read back by Save and Load unchanged, as a single string.
        /// </summary>
        private string _param = "";
        /// <summary>
        /// Prefix of idStr. Save does not write it, so Load leaves whatever value the object
        /// already had.
        /// </summary>
        private string _evo = "";
        /// <summary>
        /// Save writes this list and Load appends to it. Expand clears it before loading so the
        /// entries are not duplicated.
        /// </summary>
        private List<ObjParameter> _parameters = new List<ObjParameter>();
        /// <summary>
        /// Sorted in place by CalcResult and CalculateSharpeRatio, so its order can differ from the
        /// order in which items were added.
        /// </summary>
        private List<ObjMT4Order> _orders = new List<ObjMT4Order>();
        /// <summary>
        /// Rebuilt by CalcResult as one point per change of balance or closed-order equity.
        /// CalculateAverageMonthlyReturn reads it in list order.
        /// </summary>
        private List<ObjMT4AccountResult> _accountResults = new List<ObjMT4AccountResult>();

        /// <summary>
        /// Every new instance gets a fresh uid, which becomes the temp file name in Shrink and
        /// Expand. Load replaces it with the uid stored in the file.
        /// </summary>
        public ObjMT4Result()
        {
            uid = Guid.NewGuid();
        }

        public Guid uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }     
        public string idStr
        {
            get
            {
                // Threads up to 9 get a leading zero so labels line up. With evo "E", thread 3 and
                // id 42 this gives "E[03] 42", and thread 12 gives "E[12] 42".
                if (thread <= 9) return evo + "[0" + thread.ToString() + "] " + id.ToString(); 
                return evo + "[" + thread.ToString() + "] " + id.ToString();
            }
        }     
        public int thread
        {
            get { return _thread; }
            set { _thread = value; }
        }     
        public string report
        {
            get { return _report; }
            set { _report = value; }
        }
        public string log
        {
            get { return _log; }
            set { _log = value; }
        }
        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        public ObjHistorySymbol symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }
        public string symbolStr
        {
            get 
            {
                // Returns an empty string while no symbol is set. Save writes this name, and Load
                // looks the symbol up by it.
                if (symbol != null) return symbol.name;
                return "";
            }
        }
        public int timeFrame
        {
            get { return _timeFrame; }
            set { _timeFrame = value; }
        }
        public string timeFrameStr
        {
            get 
            {
                // Zero means no time frame is set and gives an empty string. Any other value is
                // handed to TimeFrameTypes.FromIdx.
                if(_timeFrame != 0) return TimeFrameTypes.FromIdx(_timeFrame);
                return "";
            }        
        }
        public double initialBalance
        {
            get { return _initialBalance; }
            set { _initialBalance = value; }
        }
        public string initialBalanceStr
        {
            get
            {
                return initialBalance.ToString("0.00"); 
            }
        }
        public double balance
        {
            get { return _balance; }
            set { _balance = value; }
        }
        public string balanceStr
        {
            get
            {
                return balance.ToString("0.00");
            }
        }
        public double profit
        {
            get { return _profit; }
            set { _profit = value; }
        }
        public string profitStr
        {
            get
            {
                return profit.ToString("0.00");
            }
        }
        public double pointsPerTrade
        {
            get { return _pointsPerTrade; }
            set { _pointsPerTrade = value; }
        }
        public string pointsPerTradeStr
        {
            get
            {
                return pointsPerTrade.ToString("0.0");
            }
        }     
        public double quality
        {
            get
            {
                double v = 0;
                // Stays 0 unless there is a positive starting balance, a net gain, an equity
                // drawdown below 100 percent and positive average pips per trade. The value in
                // _quality plays no part here.
                if (initialBalance > 0 && balance > initialBalance && equityDrawDownPercent < 100 && pointsPerTrade > 0)
                {
                    // The net gain is scaled by the share of equity not lost and by the average
                    // pips. With initialBalance 10000, balance 12000, equityDrawDownPercent 20 and
                    // pointsPerTrade 5, this is 2000 * 0.8 * 5 = 8000, and the next line turns it
                    // into 80.
                    v = (balance - initialBalance) * (1-equityDrawDownPercent / 100) * pointsPerTrade;
                    v = v * 0.01;
                }
                return v;
            }
            set { _quality = value; }
        }
        public string qualityStr
        {
            get
            {
                return quality.ToString("0.0");
            }
        }
        public double commission
        {
            get { return _commission; }
            set { _commission = value; }
        }
        public string commissionStr
        {
            get
            {
                return commission.ToString("0.00");
            }
        }
        public int totalTrades
        {
            get { return _totalTrades; }
            set { _totalTrades = value; }
        }
        public string totalTradesStr
        {
            get
            {
                return totalTrades.ToString();
            }
        }
        public double grossProfit
        {
            get { return _grossProfit; }
            set { _grossProfit = value; }
        }
        public string grossProfitStr
        {
            get
            {
                return grossProfit.ToString("0.00");
            }
        }
        public double grossLoss
        {
            get { return _grossLoss; }
            set { _grossLoss = value; }
        }
        public string grossLossStr
        {
            get
            {
                return grossLoss.ToString("0.00");
            }
        }
        public double drawDown
        {
            get { return _drawDown; }
            set { _drawDown = value; }
        }
        public string drawDownStr
        {
            get
            {
                // Joins the amount and the percent. A drawdown of 150 at 1.5 percent shows as
                // "150.00(1.5%)".
                return drawDown.ToString("0.00") + "(" + drawDownPercent.ToString("0.0") + "%)";
            }
        }
        public double drawDownPercent
        {
            get { return _drawDownPercent; }
            set { _drawDownPercent = value; }          
        }
        public string drawDownPercentStr
        {
            get
            {
                return drawDownPercent.ToString("0.0");
            }
        }
        public double equityDrawDown
        {
            get { return _equityDrawDown; }
            set { _equityDrawDown = value; }
        }
        public string equityDrawDownStr
        {
            get
            {
                // Same layout as drawDownStr, built from the equity drawdown and its percent.
                return equityDrawDown.ToString("0.00") + "(" + equityDrawDownPercent.ToString("0.0") + "%)";
            }
        }
        public double equityDrawDownPercent
        {
            get { return _equityDrawDownPercent; }
            set { _equityDrawDownPercent = value; }
        }
        public string equityDrawDownPercentStr
        {
            get
            {
                return equityDrawDownPercent.ToString("0.0");
            }
        }
        public int spread
        {
            get { return _spread; }
            set { _spread = value; }
        }
        public string spreadStr
        {
            get
            {
                return spread.ToString();
            }
        }
        public long ticksModelled
        {
            get { return _ticksModelled; }
            set { _ticksModelled = value; }
        }
        public string ticksModelledStr
        {
            get
            {
                return ticksModelled.ToString();
            }
        }
        public int shortWins
        {
            get { return _shortWins; }
            set { _shortWins = value; }
        }
        public string shortWinsStr
        {
            get
            {
                return shortWins.ToString();
            }
        }
        public int shortLosses
        {
            get { return _shortLosses; }
            set { _shortLosses = value; }
        }
        public string shortLossesStr
        {
            get
            {
                return shortLosses.ToString();
            }
        }
        public int longWins
        {
            get { return _longWins; }
            set { _longWins = value; }
        }
        public string longWinsStr
        {
            get
            {
                return longWins.ToString();
            }
        }
        public int longLosses
        {
            get { return _longLosses; }
            set { _longLosses = value; }
        }
        public string longLossesStr
        {
            get
            {
                return longLosses.ToString();
            }
        }
        public int losses
        {
            get { return _losses; }
            set { _losses = value; }
        }
        public string lossesStr
        {
            get
            {
                return losses.ToString();
            }
        }
        public int wins
        {
            get { return _wins; }
            set { _wins = value; }
        }
        public string winsStr
        {
            get
            {
                return wins.ToString();
            }
        }
        public double winP
        {
            get { return _winP; }
            set { _winP = value; }
        }
        public string winPStr
        {
            get
            {
                return winP.ToString("0.0");
            }
        }
        public double lossP
        {
            get { return _lossP; }
            set { _lossP = value; }
        }
        public string lossPStr
        {
            get
            {
                return lossP.ToString("0.0");
            }
        }
        public int consecutiveLosses
        {
            get { return _consecutiveLosses; }
            set { _consecutiveLosses = value; }
        }
        public string consecutiveLossesStr
        {
            get
            {
                return consecutiveLosses.ToString();
            }
        }
        public int consecutiveWins
        {
            get { return _consecutiveWins; }
            set { _consecutiveWins = value; }
        }
        public string consecutiveWinsStr
        {
            get
            {
                return consecutiveWins.ToString();
            }
        }
        public double consecutiveLossesValue
        {
            get { return _consecutiveLossesValue; }
            set { _consecutiveLossesValue = value; }
        }
        public string consecutiveLossesValueStr
        {
            get
            {
                return consecutiveLossesValue.ToString("0.00");
            }
        }
        public double consecutiveWinsValue
        {
            get { return _consecutiveWinsValue; }
            set { _consecutiveWinsValue = value; }
        }
        public string consecutiveWinsValueStr
        {
            get
            {
                return consecutiveWinsValue.ToString("0.00");
            }
        }

        /// <summary>
        /// Written by CalculateSharpeRatio. Save does not write it, so after Load it keeps its
        /// earlier value until it is calculated again.
        /// </summary>
        public double sharpeRatio 
        {
            get
            {
                return _sharpeRatio;
            }
            set
            {
                _sharpeRatio = value;
            }
        }
        public string sharpeRatioStr
        {
            get
            {
                return sharpeRatio.ToString("0.00");
            }
        }
        /// <summary>
        /// Written by CalculateAverageMonthlyReturn. Like sharpeRatio, it is not part of the saved
        /// JSON.
        /// </summary>
        public double avgMonthlyReturn 
        {
            get
            {
                   return _avgMonthlyReturn;
            }
            set
            {
                _avgMonthlyReturn = value;
            }
        }
        public string avgMonthlyReturnStr
        {
            get
            {
                return avgMonthlyReturn.ToString("0.00");
            }
        }

        public string param
        {
            get { return _param; }
            set { _param = value; }
        }
        public string evo
        {
            get { return _evo; }
            set { _evo = value; }
        }


        /// <summary>
        /// The setters swap the list reference itself. Code that still holds the old list does not
        /// see later changes.
        /// </summary>
        public List<ObjParameter> parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
        public List<ObjMT4Order> orders
        {
            get { return _orders; }
            set { _orders = value; }
        }
        public List<ObjMT4AccountResult> accountResults
        {
            get { return _accountResults; }
            set { _accountResults = value; }
        }

        /// <summary>
        /// Scans from the end, so if several orders share an id, the one latest in the list is
        /// returned. Returns null when no order matches.
        /// </summary>
        public ObjMT4Order GetOrder(int id)
        {
            ObjMT4Order order = null;
            for (int i = orders.Count - 1; i >= 0; i--)
            {
                if (orders[i].id == id) return orders[i];
            }
            return order;
        }

        /// <summary>
        /// Saving must happen before the clear, or the orders and account points would be lost.
        /// Parameters stay in memory; Expand clears them before reloading from the same file.
        /// </summary>
        public void Shrink()
        {
            Save(_model.tmpPath+ @"\"+uid.ToString()+ ".evr4");
            orders.Clear();
            accountResults.Clear();
            _expanded = false;
        }
        /// <summary>
        /// Load adds to the lists without clearing them. This relies on Shrink having emptied
        /// orders and accountResults first; the parameters are cleared here.
        /// </summary>
        public void Expand()
        {
            // Guards against a second call, which would append the file's orders and account
            // points to the lists a second time.
            if(!_expanded)
            {
                parameters.Clear();
                Load(_model.tmpPath + @"\" + uid.ToString() + ".evr4");
                _expanded = true;
            }   
        }

        /// <summary>
        /// Builds a dynamic ExpandoObject so Newtonsoft.Json writes the listed properties under
        /// these exact names. Load reads them back by the same names.
        /// </summary>
        public void Save(string savePath)
        {
            dynamic json = new System.Dynamic.ExpandoObject();
            json.uid = uid.ToString();
            json.id = id;
            json.thread = thread;

            json.filename = filename;
            // Only the symbol's name is stored. On Load the symbol object is found again through
            // the model's history.
            json.symbolStr = symbolStr;


            json.initialBalance = initialBalance;
            json.balance = balance;
            json.profit = profit;
            json.pointsPerTrade = pointsPerTrade;
            json.commission = commission;
            json.totalTrades = totalTrades;
            json.grossProfit = grossProfit;
            json.grossLoss = grossLoss;
            json.drawDown = drawDown;
            json.drawDownPercent = drawDownPercent;
            json.equityDrawDown = equityDrawDown;
            json.equityDrawDownPercent = equityDrawDownPercent;
            json.spread = spread;
            json.ticksModelled = ticksModelled;
            json.shortWins = shortWins;
            json.shortLosses = shortLosses;
            json.longWins = longWins;
            json.longLosses = longLosses;
            json.losses = losses;
            json.wins = wins;
            json.winP = winP;
            json.lossP = lossP;
            json.consecutiveLosses = consecutiveLosses;
            json.consecutiveWins = consecutiveWins;
            json.consecutiveLossesValue = consecutiveLossesValue;
            json.consecutiveWinsValue = consecutiveWinsValue;
            // The timeFrame, evo and quality values are not written. Load leaves them as they
            // were.
            json.param = param;

            json.report = report;
            json.log = log;

            // Each child object turns itself into a save object. The arrays are sized first and
            // then filled by index.
            json.orders = new System.Dynamic.ExpandoObject[this.orders.Count];
            for (int j = 0; j < this.orders.Count; j++)
            {
                json.orders[j] = this.orders[j].GetSaveObject();
            }
            json.accountResults = new System.Dynamic.ExpandoObject[this.accountResults.Count];
            for (int j = 0; j < this.accountResults.Count; j++)
            {
                json.accountResults[j] = this.accountResults[j].GetSaveObject();
            }

            json.parameters = new System.Dynamic.ExpandoObject[this.parameters.Count];
            for (int j = 0; j < this.parameters.Count; j++)
            {
                json.parameters[j] = this.parameters[j].GetSaveObject();
            }

            // WriteAllText creates the file or replaces an existing one. Nothing is merged with
            // what the file held before.
            var jsonToSave = JsonConvert.SerializeObject(json);
            System.IO.File.WriteAllText(savePath, jsonToSave);
        }
        /// <summary>
        /// Returns false only when the file exists but reading it throws. A missing file returns
        /// true and leaves the object unchanged. The lists are appended to, not cleared.
        /// </summary>
        public bool Load(string loadPath)
        {
            if (System.IO.File.Exists(loadPath))
            {

                // Reading happens outside the try, so a failure while reading the file is not
                // turned into false here.
                string jsonLoaded = System.IO.File.ReadAllText(loadPath);
                try
                {
                    // Clone gives a root element that does not depend on the JsonDocument, so it
                    // stays usable for the reads below.
                    var r = System.Text.Json.JsonDocument.Parse(jsonLoaded).RootElement.Clone();
                    // A missing or malformed uid makes Guid.Parse throw. That ends the load
                    // through the catch below.
                    uid = Guid.Parse(GeneralUtils.GetJsonString(r, "uid"));
                    id = GeneralUtils.GetJsonInt(r, "id");
                    thread = GeneralUtils.GetJsonInt(r, "thread");
                    filename = GeneralUtils.GetJsonString(r, "filename"); ;

                    // The saved name is resolved against the symbols the model currently knows, so
                    // this depends on that history being loaded.
                    symbol = _model.history.GetSymbolByName(GeneralUtils.GetJsonString(r, "symbolStr"));

                    initialBalance = GeneralUtils.GetJsonDouble(r, "initialBalance");
                    balance = GeneralUtils.GetJsonDouble(r, "balance");
                    profit = GeneralUtils.GetJsonDouble(r, "profit");
                    pointsPerTrade = GeneralUtils.GetJsonDouble(r, "pointsPerTrade");

                    commission = GeneralUtils.GetJsonDouble(r, "commission");
                    totalTrades = GeneralUtils.GetJsonInt(r, "totalTrades");
                    grossProfit = GeneralUtils.GetJsonDouble(r, "grossProfit");
                    grossLoss = GeneralUtils.GetJsonDouble(r, "grossLoss");
                    drawDown = GeneralUtils.GetJsonDouble(r, "drawDown");
                    drawDownPercent = GeneralUtils.GetJsonDouble(r, "drawDownPercent");
                    equityDrawDown = GeneralUtils.GetJsonDouble(r, "equityDrawDown");
                    equityDrawDownPercent = GeneralUtils.GetJsonDouble(r, "equityDrawDownPercent");
                    spread = GeneralUtils.GetJsonInt(r, "spread");
                    ticksModelled = GeneralUtils.GetJsonLong(r, "ticksModelled");
                    shortWins = GeneralUtils.GetJsonInt(r, "shortWins");
                    shortLosses = GeneralUtils.GetJsonInt(r, "shortLosses");
                    longWins = GeneralUtils.GetJsonInt(r, "longWins");
                    longLosses = GeneralUtils.GetJsonInt(r, "longLosses");
                    losses = GeneralUtils.GetJsonInt(r, "losses");
                    wins = GeneralUtils.GetJsonInt(r, "wins");
                    winP = GeneralUtils.GetJsonDouble(r, "winP");
                    lossP = GeneralUtils.GetJsonDouble(r, "lossP");
                    consecutiveLosses = GeneralUtils.GetJsonInt(r, "consecutiveLosses");
                    consecutiveWins = GeneralUtils.GetJsonInt(r, "consecutiveWins");
                    consecutiveLossesValue = GeneralUtils.GetJsonDouble(r, "consecutiveLossesValue");
                    consecutiveWinsValue = GeneralUtils.GetJsonDouble(r, "consecutiveWinsValue");
                    param = GeneralUtils.GetJsonString(r, "param");

                    report = GeneralUtils.GetJsonString(r, "report");
                    log = GeneralUtils.GetJsonString(r, "log");

                    // Each child element is read by a fresh item's own Load, and the item is then
                    // appended to the existing list.
                    List<System.Text.Json.JsonElement> children = new List<System.Text.Json.JsonElement>();
                    children = GeneralUtils.GetJsonChildren(r, "orders");
                    for (int i = 0; i < children.Count(); i++)
                    {
                        ObjMT4Order item = new ObjMT4Order();
                        item.Load(children[i]);
                        orders.Add(item);
                    }
                    children = GeneralUtils.GetJsonChildren(r, "accountResults");
                    for (int i = 0; i < children.Count(); i++)
                    {
                        ObjMT4AccountResult item = new ObjMT4AccountResult();
                        item.Load(children[i]);
                        accountResults.Add(item);
                    }
                    children = GeneralUtils.GetJsonChildren(r, "parameters");
                    for (int i = 0; i < children.Count(); i++)
                    {
                        ObjParameter item = new ObjParameter();
                        item.Load(children[i]);
                        parameters.Add(item);
                    }
                }
                catch (Exception)
                {
                    // Fields assigned before the exception keep their new values. Items already
                    // appended stay in the lists.
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Replays the orders bar by bar up to endDate and rebuilds every statistic. Balance,
        /// drawdown, trade counts, accountResults and the orders' flags are reset first. Orders are
        /// appended to accountResults, and their open, complete and applied flags are changed.
        /// Commission is per lot in hundredths, so commission 7 with 0.5 lots costs
        /// 7 * 0.01 * 0.5 = 0.035.
        /// </summary>
        public void CalcResult(List<ObjTimeSeriesBar> priceData, double tickValue, double accountBalance, int accountMargin, int commission, DateTime endDate)
        {
            // Both balance and initialBalance start from accountBalance. Every figure below begins
            // at zero so the replay can run again on the same object.
            balance = accountBalance;
            drawDown = 0;
            drawDownPercent = 0;
            equityDrawDown = 0;
            equityDrawDownPercent = 0;
            initialBalance = accountBalance;
            accountResults.Clear();

            totalTrades = 0;
            grossLoss = 0;
            grossProfit = 0;
            wins = 0;
            losses = 0;
            longWins = 0;
            longLosses = 0;
            shortWins = 0;
            shortLosses = 0;
            consecutiveWins = 0;
            consecutiveLosses = 0;
            consecutiveWinsValue = 0;
            consecutiveLossesValue = 0;
            pointsPerTrade = 0;

            // Lengths and money sums of the streaks now running. They are copied into the
            // consecutive* properties only when they beat the best so far.
            int nConsecuitiveWin = 0;
            int nConsecuitiveLoss = 0;
            double nConsecuitiveWinValue = 0;
            double nConsecuitiveLossValue = 0;

            double totalProfitPips = 0;

            // balancePeak is the highest realised balance, the base for both drawdown percents.
            // equityBalance adds up the worst floating loss of the orders that closed on a bar.
            // currentDrawDownBalance holds the previous bar's balance so a change can be detected.
            double balancePeak = balance;
            double equityBalance = 0;
            double currentEquityDrawDown = 0;
            double currentDrawDown = 0;
            double currentDrawDownBalance = balance;

            // The commission parameter hides the property here, so the total is reached through
            // this. It starts at 0 and grows as each order opens.
            this.commission = 0;
            // The first account point holds the starting balance. Its time is taken from orders[0]
            // before the sort below, so it is whichever order comes first in the list as it
            // stands.
            if (orders.Count() > 0)
            {
                ObjMT4AccountResult r = new ObjMT4AccountResult();
                r.time = orders[0].openTime;
                r.equityDrawDown = balance;
                r.balance = balance;
                this.accountResults.Add(r);
            }

            // The replay looks at orders in open-time order. CalculateSharpeRatio later restores
            // this order after sorting by close time.
            orders.Sort((u1, u2) => u1.openTime.CompareTo(u2.openTime));

            // Working copy of the orders still to be replayed. Orders are removed from it once
            // their profit has been added to the balance.
            List<ObjMT4Order> unappliedOrders = new List<ObjMT4Order>();
            foreach (ObjMT4Order order in orders)
            {
                // Marking orders closed, incomplete and unapplied lets them be replayed. Orders
                // already removed as applied are never visited again in this run.
                order.complete = false;
                order.open = false;
                order.applied = false;
                order.equityDrawDown = 0;
                unappliedOrders.Add(order);
            }
            List<ObjMT4Order> appliedOrders = new List<ObjMT4Order>();

            foreach (ObjTimeSeriesBar bar in priceData)
            {
                // Bars after endDate end the loop, so priceData is expected in ascending time
                // order.
                if (bar.Time > endDate)
                {
                    break;
                }

                // Drawdown values are measured per bar. currentDrawDown is set again only on a bar
                // where an order's profit is applied.
                currentDrawDown = 0;
                currentEquityDrawDown = 0;
                double equityBalanceBefore = equityBalance;
                equityBalance = 0;

                foreach (ObjMT4Order order in unappliedOrders)
                {
                    // An order opens on a bar that starts at most five minutes before its openTime
                    // and not after its closeTime. With a bar at 10:00, an order opening at 10:03
                    // opens. An order whose closeTime is the default DateTime never passes the
                    // last test.
                    if(!order.open && order.openTime >= bar.Time && order.openTime <= bar.Time.AddMinutes(5) && bar.Time <= order.closeTime)
                    {
                        order.open = true;
                        // The commission is worked out once, when the order opens. With commission
                        // 7 and 0.2 lots, this is 7 * 0.01 * 0.2 = 0.014.
                        order.commission = commission * 0.01 * order.lots;
                        this.commission += order.commission;
                    }
                    if (order.open)
                    {
                        double OrderProfitPips = 0;
                        // Floating profit uses the worst price of the bar: the Low for a buy and
                        // the High for a sell.
                        if (order.type == "BUY")
                        {
                            OrderProfitPips = (bar.Low - order.openPrice) / symbol.point;
                        }
                        else if (order.type == "SELL")
                        {
                            OrderProfitPips = (order.openPrice - bar.High) / symbol.point;
                        }

                        double currentEquityDrawDownTick;
                        // A positive value is a floating loss in money. A buy at 1.1000 with a Low
                        // of 1.0980, a point of 0.0001, a tickValue of 1 and 0.5 lots gives -20
                        // pips and a loss of 10.
                        currentEquityDrawDownTick = -OrderProfitPips * tickValue * order.lots;

                        // The order keeps the worst floating loss it has seen, starting from 0.
                        // Only bars strictly between its open and close time, and only orders with
                        // a real closeTime, can raise it.
                        if (currentEquityDrawDownTick > order.equityDrawDown)
                        {
                            if(bar.Time > order.openTime && bar.Time < order.closeTime)
                            {
                                if(order.closeTime.Ticks != new DateTime().Ticks)
                                {
                                    order.equityDrawDown = currentEquityDrawDownTick;
                                }
                            }
                        }

                        // Adds up the worst floating losses of every open order on this bar,
                        // including an order that closes on this same bar.
                        currentEquityDrawDown = currentEquityDrawDown + order.equityDrawDown;

                        // достигли цены закрытия ордера
                        if (bar.Time >= order.closeTime)
                        {
                            // A closeTime equal to the default DateTime means the order has no
                            // close, and it is never completed.
                            if (order.closeTime.Ticks != new DateTime().Ticks)
                            {
                                order.complete = true;
                                // The closing order's worst floating loss goes into equityBalance.
                                // Further down this value triggers a new account point and is
                                // written into the previous one.
                                equityBalance = equityBalance + order.equityDrawDown;

                                if (order.type == "BUY")
                                {
                                    order.profitPips = (order.closePrice - order.openPrice) / symbol.point;
                                }
                                else if (order.type == "SELL")
                                {
                                    // A sell's pips are the open price minus the close price.
                                    // Opening at 1.2000 and closing at 1.1950 with a point of
                                    // 0.0001 gives 50 pips.
                                    order.profitPips = (order.openPrice - order.closePrice) / symbol.point;
                                }
                                // Money profit after commission. Fifty pips with a tickValue of 1
                                // and 0.2 lots give 10, and after a commission of 0.014 the profit
                                // is 9.986.
                                order.profit = order.profitPips * tickValue * order.lots - order.commission;

                                totalProfitPips += order.profitPips;
                                // Only a profit above zero counts as a win. A zero result counts
                                // as a loss.
                                if (order.profit > 0)
                                {
                                    // A win ends the current losing streak, which is kept only if
                                    // it is longer than the best so far. With equal lengths, the
                                    // earlier streak's money value stays.
                                    if (nConsecuitiveLoss > consecutiveLosses)
                                    {
                                        consecutiveLosses = nConsecuitiveLoss;
                                        consecutiveLossesValue = nConsecuitiveLossValue;
                                    }

                                    nConsecuitiveLoss = 0;
                                    nConsecuitiveLossValue = 0;

                                    nConsecuitiveWin++;


                                    nConsecuitiveWinValue += order.profit;
                                    grossProfit += order.profit;
                                    wins++;
                                    if (order.type == "BUY")
                                    {
                                        longWins++;
                                    }
                                    else if (order.type == "SELL")
                                    {
                                        shortWins++;
                                    }
                                }
                                else
                                {
                                    if (nConsecuitiveWin > consecutiveWins)
                                    {
                                        consecutiveWins = nConsecuitiveWin;
                                        consecutiveWinsValue = nConsecuitiveWinValue;
                                    }
                                    nConsecuitiveWin = 0;
                                    nConsecuitiveWinValue = 0;
                                    nConsecuitiveLoss++;

                                    // The losing streak's value is the sum of its profits, so it
                                    // is zero or negative.
                                    nConsecuitiveLossValue = nConsecuitiveLossValue + order.profit;

                                    grossLoss += order.profit;
                                    losses++;
                                    if (order.type == "BUY")
                                    {
                                        longLosses++;
                                    }
                                    else if (order.type == "SELL")
                                    {
                                        shortLosses++;
                                    }
                                }
                                totalTrades++;
                                order.open = false;
                            }
                        }
                    }


                    // Profit is added to the balance once per order, on the bar where it
                    // completes. The applied flag stops it being added again while the order is
                    // still in unappliedOrders this pass.
                    if (order.complete && !order.applied && bar.Time >= order.closeTime)
                    {
                        order.applied = true;
                        balance = balance + order.profit;

                        // баланс, чтобы определить просадку
                        if (balancePeak < balance)
                        {
                            balancePeak = balance;
                        }
                        // Distance from the peak after this order. When several orders close on
                        // the same bar, the value from the last one stands.
                        currentDrawDown = balancePeak - balance;

                        appliedOrders.Add(order);
                    }
                }

                // Orders are removed only after the inner loop, because removing items from a list
                // while a foreach runs over it throws InvalidOperationException.
                foreach (ObjMT4Order ord in appliedOrders)
                {
                    unappliedOrders.Remove(ord);
                }
                appliedOrders.Clear();

                // A new account point is added only when the realised balance or the closed-order
                // equity sum differs from the previous bar's.
                if (equityBalanceBefore != equityBalance || currentDrawDownBalance != balance)
                {
                    ObjMT4AccountResult r = new ObjMT4AccountResult();
                    r.time = bar.Time;
                    r.equityDrawDown = balance;
                    r.balance = balance;
                    // The previous point's equityDrawDown is rewritten as its balance minus the
                    // floating losses of the orders closed on this bar. The new point starts with
                    // an equityDrawDown equal to its balance.
                    if (accountResults.Count() > 0)
                        accountResults[accountResults.Count() - 1].equityDrawDown = accountResults[accountResults.Count() - 1].balance - equityBalance;
                    this.accountResults.Add(r);
                }

                currentDrawDownBalance = balance;
                // Keeps the largest realised drawdown as a percent of the peak. With a peak of
                // 10500 and a balance of 9975, the drawdown is 525, which is 5 percent.
                if (drawDownPercent < (100.0 / balancePeak * currentDrawDown))
                {
                    drawDown = currentDrawDown;
                    drawDownPercent = (100.0 / balancePeak * currentDrawDown);
                }
                // The equity check needs a positive peak. Its percent adds this bar's floating
                // losses to the realised drawdown.
                if (balancePeak > 0)
                {
                    if (equityDrawDownPercent < (100.0 / balancePeak * (currentEquityDrawDown + currentDrawDown)))
                    {
                        equityDrawDown = currentEquityDrawDown + currentDrawDown;
                        equityDrawDownPercent = (100.0 / balancePeak * equityDrawDown);
                    }
                }

            }

            unappliedOrders.Clear();
            unappliedOrders = null;

            // Orders not completed by endDate add nothing to balance, trades or pips.
            profit = balance - accountBalance;
            // Plain average of the closed orders' pips. For trades of 20, -10 and 35 pips this is
            // 45 / 3 = 15.
            pointsPerTrade = totalTrades > 0 ? totalProfitPips / totalTrades : 0;

            // A streak still running at the end is counted in the maximum with its money value.
            if (nConsecuitiveWin > consecutiveWins)
            {
                consecutiveWins = nConsecuitiveWin;
                consecutiveWinsValue = nConsecuitiveWinValue;
            }
            if (nConsecuitiveLoss > consecutiveLosses)
            {
                consecutiveLosses = nConsecuitiveLoss;
                consecutiveLossesValue = nConsecuitiveLossValue;
            }
            // With 10 trades and 6 wins, winP is 60 and lossP is 40. Because a zero profit counts
            // as a loss, the two always add up to 100 when there are trades.
            if (totalTrades > 0)
            {
                winP = 100.0 / totalTrades * wins;
                lossP = 100.0 / totalTrades * losses;
            }
            else
            {
                winP = 0;
                lossP = 0;
            }

            // Must run after the replay. The Sharpe ratio uses the order profits just computed,
            // and it re-sorts the orders. The monthly return uses the new accountResults.
            CalculateSharpeRatio();
            CalculateAverageMonthlyReturn();
        }

        /// <summary>
        /// Within each calendar month, each account point's percent change from the point before it
        /// in the same month is added up, without compounding. The first point of a month is only a
        /// baseline. The change between one month's last point and the next month's first point
        /// counts in neither month.
        /// </summary>
        public void CalculateAverageMonthlyReturn()
        {
            Dictionary<string, double> monthlyProfits = new Dictionary<string, double>();
            Dictionary<string, double> balanceMonth = new Dictionary<string, double>();


            foreach (var point in this.accountResults)
            {
                
                // Sorting key such as "2021-03". Months are grouped by this text, so points only
                // need to be in order within each month.
                string yearMonth = point.time.ToString("yyyy-MM");

                if (!balanceMonth.ContainsKey(yearMonth))
                {
                    balanceMonth[yearMonth] = point.balance;
                }
                else
                {
                    double lastBalance = balanceMonth[yearMonth];
                    double currBalance = point.balance;
                    // For March points of 10000, 10200 and 10098, the changes are +2 and -1
                    // percent, so March totals 1 percent.
                    double monthlyReturn = ((currBalance - lastBalance) / lastBalance) * 100;

                    if (!monthlyProfits.ContainsKey(yearMonth))
                    {
                        monthlyProfits[yearMonth] = monthlyReturn;
                    }
                    else
                    {
                        monthlyProfits[yearMonth] += monthlyReturn;
                    }

                    balanceMonth[yearMonth] = currBalance;
                }       
            }

            // The last point is compared with the month's stored baseline, which by now is its own
            // balance. That adds a 0 return, so the final month is counted even if it has a single
            // point.
            if(this.accountResults.Count > 0)
            {
                var point = this.accountResults[this.accountResults.Count - 1];
                string yearMonth = point.time.ToString("yyyy-MM");
                double lastBalance = balanceMonth[yearMonth];
                double currBalance = point.balance;
                double monthlyReturn = ((currBalance - lastBalance) / lastBalance) * 100;

                if (!monthlyProfits.ContainsKey(yearMonth))
                {
                    monthlyProfits[yearMonth] = monthlyReturn;
                }
                else
                {
                    monthlyProfits[yearMonth] += monthlyReturn;
                }
            }

            double total = 0;
            foreach (var item in monthlyProfits.Values)
            {
                total += item;
            }

            // Only months with at least one entry are counted, so months without trading do not
            // dilute the average. With no entry at all it is 0.
            this.avgMonthlyReturn = monthlyProfits.Count > 0 ? total / monthlyProfits.Count : 0;
        }

        /// <summary>
        /// Works from daily percent returns built from order profits in close-time order. It then
        /// restores open-time order, which CalcResult and GetOrder's scan depend on. The result
        /// stays 0 when there are no orders or the daily returns do not vary.
        /// </summary>
        public void CalculateSharpeRatio()
        {
            // Reset first, so that with no orders the ratio is 0 and not the previous run's value.
            this.sharpeRatio = 0;
            if (this.orders.Count > 0)
            {

                // Subtracted from the average daily percent return before dividing by the standard
                // deviation. No scaling to a yearly figure is applied.
                double riskFreeRate = 1.0 / 18.0;

                List<double> dailyReturns = new List<double>();

                // Sorting by close time lets the day cursor move only forward. Orders closing on
                // the same date are added to the same day.
                this.orders.Sort((u1, u2) => u1.closeTime.CompareTo(u2.closeTime));

                // Starts the cursor on the first close date. Only the date part is compared, so
                // the time of day set here has no effect.
                DateTime day = new DateTime(this.orders[0].closeTime.Year, this.orders[0].closeTime.Month, this.orders[0].closeTime.Day, 12,1,1);


                double currentBalance = this.initialBalance;

                // The first day's slot. Every day the cursor passes over adds a zero, weekends
                // included, and those zeros lower both the average and the deviation.
                dailyReturns.Add(0);
                foreach (ObjMT4Order order in this.orders)
                {
                    
                    // The cursor steps forward a day at a time until it reaches the close date.
                    while(day.Date != order.closeTime.Date)
                    {
                        day = day.AddDays(1);
                        dailyReturns.Add(0);
                    }
                    // Each order adds its profit as a percent of the running balance, which
                    // compounds. From 10000, a profit of 200 gives 2 percent and a balance of
                    // 10200. A later -102 gives -1 percent.
                    dailyReturns[dailyReturns.Count - 1] += 100.0/currentBalance * order.profit;
                    currentBalance += order.profit;
                }


                double averageReturn = dailyReturns.Average();
                // For the daily list [2, 0, -1], the average is about 0.333. The spread is
                // measured by MathUtils.StandardDeviation over the same values.
                double stdDev = MathUtils.StandardDeviation(dailyReturns.ToArray());

                this.sharpeRatio = stdDev > 0 ? (averageReturn - riskFreeRate) / stdDev : 0;

                this.orders.Sort((u1, u2) => u1.openTime.CompareTo(u2.openTime));
            }
        }

    }
}
