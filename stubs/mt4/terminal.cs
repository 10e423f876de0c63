// STAND-IN for the MetaTrader 4 terminal (terminal.exe), a Windows host program this machine lacks.
// Built by stubs/setup.sh with mcs into terminal.dll, which terminal.exe beside it runs.
// Each start: reads launch.ini from its own folder (a backslash in the argument is lost under
// Mono), makes its data folder ApplicationData/MetaQuotes/Terminal/<id> (origin.txt names this
// folder) with MQL4/Experts/SampleEA.ex4, tester/ and history/<server> (launch.ini's Server, else
// the first of servers.ini: logged in, as MT4 is); with TestExpert, writes tester/<expert>.ini
// with the expert's default inputs unless it exists; with TestReport, runs the
// sample rule (moving-average cross, lots, stop loss, take profit in points) over the ticks of
// tester/history/<symbol><minutes>_<model>.fxt between the test dates and writes an MT4
// strategy-tester report. Then it exits; without TestExpert it is connected, as MT4 is, to each
// trade server of servers.ini beside it (stand-ins: servers.py) until killed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

class Terminal
{
    const string SampleExpert = "// SampleEA: buys when the fast moving average of bar closes crosses above the slow one,\r\n"
        + "// sells when it crosses below; stop loss and take profit in points.\r\n"
        + "input double Lots=0.1;\r\ninput int StopLoss=100;\r\ninput int TakeProfit=200;\r\ninput int FastMA=5;\r\ninput int SlowMA=20;\r\n";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        string install = Path.GetDirectoryName(typeof(Terminal).Assembly.Location.Replace('\\', '/'));
        Dictionary<string, string> launch = ReadPairs(Path.Combine(install, "launch.ini"), false);
        string id = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.Unicode.GetBytes(install.ToUpperInvariant()))).Replace("-", "");
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MetaQuotes", "Terminal", id);
        Directory.CreateDirectory(Path.Combine(data, "MQL4", "Experts"));
        Directory.CreateDirectory(Path.Combine(data, "tester", "history"));
        File.WriteAllText(Path.Combine(data, "origin.txt"), install, Encoding.Unicode);
        string sample = Path.Combine(data, "MQL4", "Experts", "SampleEA.ex4");
        if (!File.Exists(sample))
        {
            // MT4 keeps compiled experts in .ex4 files. This stub instead writes MQL4 source text
            // under that name, and Main later scans it with a regex for input lines to build the
            // default tester settings.
            File.WriteAllText(sample, SampleExpert);
        }
        string server = Get(launch, "Server") != "" ? Get(launch, "Server") : File.ReadAllLines(Path.Combine(install, "servers.ini"))[0].Trim();
        Directory.CreateDirectory(Path.Combine(data, "history", server));

        if (Get(launch, "TestExpert") == "")
        {
            List<TcpClient> servers = File.ReadAllLines(Path.Combine(install, "servers.ini")).Select(s => new TcpClient(s.Split(':')[0], int.Parse(s.Split(':')[1]))).ToList();
            Thread.Sleep(Timeout.Infinite);
            GC.KeepAlive(servers);
        }
        string expert = Path.Combine(data, "MQL4", "Experts", Get(launch, "TestExpert") + ".ex4");
        if (!File.Exists(expert))
        {
            return;
        }
        string ini = Path.Combine(data, "tester", Get(launch, "TestExpertParameters") != "" ? Get(launch, "TestExpertParameters") : Get(launch, "TestExpert") + ".ini");
        if (!File.Exists(ini))
        {
            StringBuilder text = new StringBuilder("<common>\r\ndeposit=10000\r\n</common>\r\n<inputs>\r\n");
            foreach (Match m in Regex.Matches(File.ReadAllText(expert), @"^\s*input\s+(\w+)\s+(\w+)\s*=\s*([^;]*);", RegexOptions.Multiline))
            {
                string k = m.Groups[2].Value, v = m.Groups[3].Value.Trim();
                string ranges = "";
                if (m.Groups[1].Value == "int" || m.Groups[1].Value == "double")
                {
                    double d = double.Parse(v, Inv);
                    string f = m.Groups[1].Value == "int" ? "0" : "0.00000000";
                    v = d.ToString(f, Inv);
                    ranges = k + ",F=0\r\n" + k + ",1=" + v + "\r\n" + k + ",2=" + (f == "0" ? "1" : v) + "\r\n" + k + ",3=" + (d * 2).ToString(f, Inv) + "\r\n";
                }
                text.Append(k + "=" + v + "\r\n" + ranges);
            }
            File.WriteAllText(ini, text.Append("</inputs>\r\n").ToString());
        }
        if (Get(launch, "TestReport") != "")
        {
            RunTest(launch, data, ini);
        }
    }

    /// <summary>k=v lines; with inputsOnly, only those inside &lt;inputs&gt; and not "k,n=".</summary>
    static Dictionary<string, string> ReadPairs(string path, bool inputsOnly)
    {
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        bool inInputs = false;
        foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
        {
            if (line.Trim().StartsWith("<"))
            {
                inInputs = line.Trim() == "<inputs>";
            }
            int eq = line.IndexOf('='), comma = line.IndexOf(',');
            if (eq > 0 && (!inputsOnly || inInputs && (comma < 0 || comma > eq)))
            {
                pairs[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        return pairs;
    }

    static string Get(Dictionary<string, string> pairs, string key)
    {
        string value;
        return pairs.TryGetValue(key, out value) ? value : "";
    }

    static double Num(Dictionary<string, string> pairs, string key, double otherwise)
    {
        double value;
        return double.TryParse(Get(pairs, key), NumberStyles.Float, Inv, out value) ? value : otherwise;
    }

    class Trade
    {
        public int ticket, dir;
        public double open, sl, tp;
    }

    static void RunTest(Dictionary<string, string> launch, string data, string ini)
    {
        // MT4 runs the named expert's own code with all its inputs. This stub applies its one
        // moving-average rule whatever expert is named, reading only Lots, StopLoss, TakeProfit,
        // FastMA and SlowMA and falling back to fixed defaults.
        Dictionary<string, string> inputs = ReadPairs(ini, true);
        Dictionary<string, string> common = ReadPairs(ini, false);
        double lots = Num(inputs, "Lots", 0.1), deposit = Num(common, "deposit", 10000), balance = deposit;
        int fastMA = (int)Num(inputs, "FastMA", 5), slowMA = (int)Num(inputs, "SlowMA", 20);
        string symbol = Get(launch, "TestSymbol"), period = Get(launch, "TestPeriod");
        int minutes = new Dictionary<string, int> { { "M1", 1 }, { "M5", 5 }, { "M15", 15 }, { "M30", 30 }, { "H1", 60 }, { "H4", 240 }, { "D1", 1440 }, { "W1", 10080 }, { "MN1", 43200 } }[period];
        DateTime from = DateTime.ParseExact(Get(launch, "TestFromDate"), "yyyy.MM.dd", Inv), to = DateTime.ParseExact(Get(launch, "TestToDate"), "yyyy.MM.dd", Inv).AddDays(1);
        string fxt = Path.Combine(data, "tester", "history", symbol + minutes + "_" + Get(launch, "TestModel") + ".fxt");
        // MT4 builds a missing .fxt from its history. Here a missing file becomes an all-empty
        // 728-byte header, so the test sees no ticks, reports no trades, and uses zero for point
        // and digits.
        byte[] bytes = File.Exists(fxt) ? File.ReadAllBytes(fxt) : new byte[728];
        // The header as HelperExportMT4 writes it: 728 bytes, spread at 252, digits at 256, point
        // at 264, contract size at 296; then 56-byte records: bar time (8), open, high, low, close,
        // volume (8), tick time (4), flag (4).
        int spread = (int)Num(launch, "TestSpread", 0) > 0 ? (int)Num(launch, "TestSpread", 0) : BitConverter.ToInt32(bytes, 252);
        int digits = BitConverter.ToInt32(bytes, 256);
        double point = BitConverter.ToDouble(bytes, 264), contract = BitConverter.ToDouble(bytes, 296);
        double sl = Num(inputs, "StopLoss", 0) * point, tp = Num(inputs, "TakeProfit", 0) * point;
        string price = "0." + new string('0', digits);

        StringBuilder rows = new StringBuilder();
        List<double> closes = new List<double>();
        Trade trade = null;
        int row = 0, tickets = 0, ticks = 0, trades = 0;
        long bar = 0;
        double bid = 0, lastDiff = 0, gross = 0, loss = 0;
        DateTime time = from;
        Action<string, Trade, double> order = (type, t, at) =>
        {
            string profit = "<td colspan=2></td>";
            if (type != "buy" && type != "sell")
            {
                double p = Math.Round((at - t.open) * t.dir * lots * contract, 2);
                balance += p;
                gross += Math.Max(p, 0);
                loss -= Math.Min(p, 0);
                profit = "<td>" + p.ToString("0.00", Inv) + "</td><td>" + balance.ToString("0.00", Inv) + "</td>";
            }
            rows.Append("<tr align=right><td>" + ++row + "</td><td>" + time.ToString("yyyy.MM.dd HH:mm", Inv) + "</td><td>" + type + "</td><td>" + t.ticket
                + "</td><td>" + lots.ToString("0.00", Inv) + "</td><td>" + at.ToString(price, Inv) + "</td><td>" + t.sl.ToString(price, Inv) + "</td><td>"
                + t.tp.ToString(price, Inv) + "</td>" + profit + "</tr>\r\n");
        };
        for (int at = 728; at + 56 <= bytes.Length; at += 56)
        {
            DateTime tick = new DateTime(1970, 1, 1).AddSeconds(BitConverter.ToInt32(bytes, at + 48));
            if (tick < from || tick >= to)
            {
                continue;
            }
            time = tick;
            ticks++;
            long barTime = BitConverter.ToInt64(bytes, at);
            if (barTime != bar && bid > 0)
            {
                // The bar that just closed: a cross of its moving averages reverses the position.
                closes.Add(bid);
                if (closes.Count > slowMA && closes.Count > fastMA)
                {
                    double diff = closes.Skip(closes.Count - fastMA).Average() - closes.Skip(closes.Count - slowMA).Average();
                    int dir = diff > 0 && lastDiff <= 0 ? 1 : diff < 0 && lastDiff >= 0 ? -1 : 0;
                    lastDiff = diff;
                    if (dir != 0 && trade != null && trade.dir != dir)
                    {
                        order("close", trade, trade.dir > 0 ? bid : bid + spread * point);
                        trade = null;
                    }
                    if (dir != 0 && trade == null)
                    {
                        trades++;
                        double open = dir > 0 ? bid + spread * point : bid;
                        trade = new Trade { ticket = ++tickets, dir = dir, open = open, sl = sl > 0 ? open - dir * sl : 0, tp = tp > 0 ? open + dir * tp : 0 };
                        order(dir > 0 ? "buy" : "sell", trade, open);
                    }
                }
            }
            bar = barTime;
            bid = BitConverter.ToDouble(bytes, at + 32);
            double close = trade != null && trade.dir < 0 ? bid + spread * point : bid;
            if (trade != null && trade.sl > 0 && (close - trade.sl) * trade.dir <= 0)
            {
                order("s/l", trade, trade.sl);
                trade = null;
            }
            else if (trade != null && trade.tp > 0 && (close - trade.tp) * trade.dir >= 0)
            {
                order("t/p", trade, trade.tp);
                trade = null;
            }
        }
        if (trade != null)
        {
            order("close at stop", trade, trade.dir > 0 ? bid : bid + spread * point);
        }

        string report = Get(launch, "TestReport").Replace('\\', '/');
        report = Path.Combine(data, Path.HasExtension(report) ? report : report + ".htm");
        string parameters = string.Join(" ", inputs.Select(p => p.Key + "=" + p.Value + ";").ToArray());
        // An MT4 report also gives figures such as profit factor, expected payoff and drawdowns.
        // This stub writes only these header rows and the order list.
        string[][] header =
        {
            new[] { "Symbol", symbol },
            new[] { "Period", "(" + period + ") " + from.ToString("yyyy.MM.dd", Inv) + " - " + to.AddDays(-1).ToString("yyyy.MM.dd", Inv) },
            new[] { "Model", Get(launch, "TestModel") == "0" ? "Every tick" : Get(launch, "TestModel") == "1" ? "Control points" : "Open prices only" },
            new[] { "Parameters", parameters },
            new[] { "Bars in test", (closes.Count + (bid > 0 ? 1 : 0)).ToString(Inv), "Ticks modelled", ticks.ToString(Inv) },
            new[] { "Initial deposit", deposit.ToString("0.00", Inv), "Spread", Num(launch, "TestSpread", 0) > 0 ? spread.ToString(Inv) : "Current (" + spread + ")" },
            new[] { "Total net profit", (balance - deposit).ToString("0.00", Inv), "Gross profit", gross.ToString("0.00", Inv), "Gross loss", loss.ToString("0.00", Inv) },
            new[] { "Total trades", trades.ToString(Inv) },
        };
        File.WriteAllText(report, "<html><head><title>Strategy Tester: " + Get(launch, "TestExpert") + "</title></head><body><div align=center>\r\n"
            + "<div><b>Strategy Tester Report</b></div><div><b>" + Get(launch, "TestExpert") + "</b></div>\r\n<table>\r\n"
            + string.Concat(header.Select(h => "<tr align=left>" + string.Concat(h.Select(c => "<td>" + c + "</td>").ToArray()) + "</tr>\r\n").ToArray())
            + "</table>\r\n<table>\r\n<tr><td>#</td><td>Time</td><td>Type</td><td>Order</td><td>Size</td><td>Price</td><td>S / L</td><td>T / P</td><td>Profit</td><td>Balance</td></tr>\r\n"
            + rows + "</table>\r\n</div></body></html>\r\n");
    }
}
