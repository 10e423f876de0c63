/*
 * Keeps a list of currency rates fetched from a web service and converts amounts between
 * currencies using those rates. Init runs a first fetch and starts a timer that repeats it every
 * 30 minutes. Each fetch goes through UpdateRates, which runs DoUpdateRates on one worker thread
 * at a time. DoUpdateRates retries the download until it succeeds, then merges the "rates" object
 * of the JSON reply into the list. The list is shared between the worker and callers and guarded
 * by threadLock. GetConversion treats CNH as CNY and returns 0 when either code is unknown.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.Model;
using DalraTra.Classes.ValueObjects;
using System.Net;
using System.Text.Json;

namespace DalraTra.Classes
{
    public class CurrencyExchange
    {
        /// <summary>
        /// Non-null while a fetch is running; UpdateRates uses it as the busy flag and
        /// DoUpdateRates clears it when it finishes.
        /// </summary>
        private Thread _thread;
        private Model.Model _model = Model.Model.GetInstance();
        private string _url = "https://www.rates-service.example/evoaiws/prod/currencies.php";
        private List<ObjCurrency> _currencies = new List<ObjCurrency>();
        /// <summary>
        /// Set true at the end of every fetch that got past the download, even if the reply was
        /// empty or failed to parse; never reset to false.
        /// </summary>
        public bool loaded = false;
        private System.Timers.Timer _delay = new System.Timers.Timer();
        /// <summary>
        /// Guards _currencies. GetCurrency takes this lock again inside the merge loop, which works
        /// because Monitor locks are reentrant on the same thread.
        /// </summary>
        public object threadLock = new object();

        public CurrencyExchange()
        {

        }

        public void Init()
        {
            UpdateRates();

            // 30 × 60 × 1000 = 1,800,000 ms.
            _delay.Interval = 30 * 60 * 1000; // check again in 30 minutes
            _delay.Elapsed += OnDelayComplete;
            // AutoReset makes the timer fire every interval rather than once. If a tick comes
            // while a fetch is still retrying, UpdateRates drops it.
            _delay.AutoReset = true;
            _delay.Enabled = true;
        }
        private void OnDelayComplete(Object source, System.Timers.ElapsedEventArgs e)
        {
            UpdateRates();
        }

        public void UpdateRates()
        {
            // A fetch already in progress wins; this call is discarded rather than queued.
            if (_thread != null)
            {
                return;
            }

            _thread = new Thread(() =>
            {
                DoUpdateRates();
            });
            // A background thread, so retries while the service cannot be reached do not keep
            // the process alive after the window closes.
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void DoUpdateRates()
        {
            using (var webClient = new WebClient())
            {
                // HTTP Basic authentication: the base64 of the ASCII credential pair goes in the
                // Authorization header.
                byte[] plainTextBytes = System.Text.Encoding.ASCII.GetBytes("SERVICE_USER:SERVICE_PASSWORD");
                string base64 = Convert.ToBase64String(plainTextBytes);
                webClient.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", base64);
                // The configured settings identifier is sent with every rate request.
                webClient.Headers["Identifier"] = _model.settings.identifier;

                byte[] result = null;
                bool success = false;
                // Retries without a limit: each WebException is logged and followed by a
                // five-second sleep, and the loop ends only on a successful download.
                while (success == false)
                {
                    try
                    {
                        result = webClient.DownloadData(_url);
                        success = true;
                    }
                    catch (WebException ex)
                    {
                        string exception = ex.Message;

                        // The inner exception's message is logged in place of the outer one when
                        // there is one.
                        if (ex.InnerException != null)
                        {
                            exception = ex.InnerException.Message;
                        }

                        ErrorLog.LogError(ex.StackTrace, "CurrencyExchange::DoUpdateRates:WebClient Error", exception);
                        Thread.Sleep(5000);
                    }
                }

                // An empty body is only logged; the existing rates are left as they were.
                if (result.Length != 0)
                {
                    // EUR is inserted once with rate 1 as the reference, so conversions to and
                    // from EUR work even if the reply omits it. On the first fetch this puts EUR
                    // at index 0. An EUR entry in a later reply would update this rate in place.
                    if (GetCurrency("EUR") == null)
                    {
                        ObjCurrency eur = new ObjCurrency();
                        eur.code = "EUR";
                        eur.rate = 1;
                        lock (threadLock)
                            _currencies.Add(eur);
                    }

                    string returnData = BinaryUtils.BytesToString(result);

                    Dictionary<string, JsonElement> items = null;
                    bool parsed = false;
                    try
                    {
                        // The reply's top level must be a JSON object. Only its "rates" member is
                        // used and every other member is ignored.
                        items = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(returnData);
                        parsed = true;
                    }
                    catch (Exception ex)
                    {
                        string exception = ex.Message;

                        if (ex.InnerException != null)
                        {
                            exception = ex.InnerException.Message;
                        }

                        // The raw reply text is logged as the trace. After a parse failure the
                        // rates from the previous fetch stay in use.
                        ErrorLog.LogError(returnData, "CurrencyExchange::DoUpdateRates:JSON Error", exception);
                    }

                    if (parsed == true)
                    {
                        foreach (string key in items.Keys)
                        {
                            if (key == "rates")
                            {
                                JsonElement rates = items[key];
                                // The lock is held for the whole merge, so GetCurrencies never
                                // sees the list while entries are being added.
                                lock (threadLock)
                                {
                                    // Each property name is a currency code. Known codes are
                                    // updated in place and new ones are appended. Codes missing
                                    // from this reply keep their last rate.
                                    foreach (JsonProperty rate in rates.EnumerateObject())
                                    {
                                        ObjCurrency currency = GetCurrency(rate.Name);
                                        if (currency == null)
                                        {
                                            currency = new ObjCurrency();
                                            currency.code = rate.Name;
                                            // rate.Value.ToString() gives the element's text,
                                            // whether the rate was sent as a JSON number or a
                                            // string.
                                            currency.rate = ConvertUtils.StringToDouble(rate.Value.ToString());

                                            _currencies.Add(currency);
                                        }
                                        else
                                        {
                                            currency.rate = ConvertUtils.StringToDouble(rate.Value.ToString());
                                        }
                                    }
                                }

                                break;
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.LogError("", "CurrencyExchange::DoUpdateRates Info", "Result has no data");
                }
            }

            // Clearing the flag lets the next timer tick or UpdateRates call start a new fetch.
            _thread = null;
            loaded = true;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive code; returns null when the code is absent,
        /// including before the first fetch.
        /// </summary>
        private ObjCurrency GetCurrency(string code)
        {
            lock (threadLock)
            {
                for (int i = 0; i < _currencies.Count; i++)
                {
                    if (_currencies[i].code == code)
                    {
                        return _currencies[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The rates are per EUR, so the amount goes through EUR. For example, with USD at 1.1:
        /// EUR→USD 100 gives (100 / 1) × 1.1 = 110, and USD→EUR 110 gives (110 / 1.1) × 1 = 100.
        /// </summary>
        public double GetConversion(string from, string to, double val)
        {
            // CNH is looked up under CNY's rate, on either side of the conversion.
            if (from == "CNH")
            {
                from = "CNY";
            }
            if (to == "CNH")
            {
                to = "CNY";
            }

            double amount = 0;

            ObjCurrency fromCurrency = GetCurrency(from);
            ObjCurrency toCurrency = GetCurrency(to);

            if (fromCurrency != null && toCurrency != null)
            {
                // A zero rate would divide by zero, so the result stays 0 and the case is logged.
                if (fromCurrency.rate != 0)
                {
                    amount = (val / fromCurrency.rate) * toCurrency.rate;
                }
                else
                {
                    ErrorLog.LogError("", "CurrencyExchange::GetConversion Info", "Currency from zero " + from + " TO " + to);
                }
            }

            // 0 is also returned for an unknown code or before any rates have loaded, so callers
            // cannot tell these cases from a real zero amount.
            return amount;
        }

        public List<string> GetCurrencies()
        {
            // The codes are copied into a new list under the lock, so the caller can iterate it
            // while a fetch is changing the underlying list.
            List<string> list = new List<string>();
            
            lock (threadLock)
            {
                for(int i = 0; i < _currencies.Count; i++)
                {
                    list.Add(_currencies[i].code);
                }
            }

            return list;
        }
    }
}
