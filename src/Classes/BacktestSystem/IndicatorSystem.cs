/*
 * Evaluates expression strings to a double, where nonzero means true, and separately keeps a bar
 * history fed by CalculateBar. Evaluate(string) builds a lexer, token stream and parse tree from
 * the generated EntryLexer and EntryParser, then the private Evaluate walks the tree recursively.
 * It dispatches on context type from expr through or/and, relational, additive and multiplicative
 * levels down to values. Values are numeric literals, true/false, names resolved from a cache
 * shared across calls until ClearCache, or calls to RSI, CCI, Close and Open whose arguments are
 * read by position.
 */
using Antlr4.Runtime;
using DalraTra.Classes.ValueObjects;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DalraTra.Classes.BacktestSystem {
    class IndicatorSystem {
        /// <summary>
        /// Bars in arrival order; the last entry is the bar that a bar with the same Time replaces.
        /// </summary>
        List<ObjTimeSeriesBar> _bars;
        /// <summary>
        /// Named values that bare identifiers resolve to; it persists across Evaluate calls until
        /// ClearCache empties it.
        /// </summary>
        Dictionary<string, double> _cache = new Dictionary<string, double>();

        public IndicatorSystem() {
            this._bars = new List<ObjTimeSeriesBar>();
        }

        /// <summary>
        /// Appends a bar with a new Time but replaces the last bar when the Time matches, so
        /// repeated updates of one bar keep one entry; bars at times 10:00, 10:00, 10:01 leave two
        /// entries, the second 10:00 bar having replaced the first.
        /// </summary>
        public void CalculateBar(ObjTimeSeriesBar bar) {
            // An empty list has no last bar to compare against, so the first bar is added below
            // without a check.
            if (this._bars.Count > 0) {
                if ((this._bars[this._bars.Count - 1].Time != bar.Time)) {
                    this._bars.Add(bar);
                }
                else {
                    this._bars[this._bars.Count - 1] = bar;
                }
                return;
            }

            this._bars.Add(bar);
        }

        /// <summary>
        /// A new lexer and parser are built on every call, so no parse state carries over between
        /// calls; only the cache is shared.
        /// </summary>
        public double Evaluate(string input) {
            var inputStream = new Antlr4.Runtime.CommonTokenStream(new EntryLexer(new AntlrInputStream(input)));
            var parser = new EntryParser(inputStream);
            var tree = parser.expr();
            return Evaluate(tree, this._cache);
        }

        public void ClearCache() {
            this._cache.Clear();
        }

        /// <summary>
        /// Returns a double for any supported node, with comparisons and logic giving 1 or 0; any
        /// other context type throws.
        /// </summary>
        double Evaluate(Antlr4.Runtime.Tree.IParseTree context, Dictionary<string, double> cache) {
            // expr has a single child, which is passed straight through.
            if (context is EntryParser.ExprContext) {
                return Evaluate(context.GetChild(0), cache);
            }
            else if (context is EntryParser.Or_exprContext || context is EntryParser.And_exprContext) {
                // Or and and share one loop because the operator text, not the context type, picks
                // the logic; both operands are always evaluated with no short-circuit, so a right
                // operand that throws fails the whole expression even when left already decides
                // it.
                double left = Evaluate(context.GetChild(0), cache);
                // Children alternate operand, operator, operand, so the loop steps by 2 and the
                // operand for operator i is at i + 1. Each operator folds into left, so every
                // operand of a chain counts.
                for (int i = 1; i < context.ChildCount; i += 2) {
                    string opText = context.GetChild(i).GetText();
                    double right = Evaluate(context.GetChild(i + 1), cache);
                    if (opText == "||") {
                        left = (left != 0 || right != 0) ? 1 : 0;
                    }
                    else if (opText == "&&") {
                        left = (left != 0 && right != 0) ? 1 : 0;
                    }
                }
                return left;
            }
            else if (context is EntryParser.Rel_exprContext relExpr) {
                // Unlike the other levels, left is never replaced, so each later operand is
                // compared with the first one and the first true comparison returns 1; 5 > 3 gives
                // 1, 2 > 3 gives 0, and 1 < 0 < 2 gives 1 because 1 < 2 holds.
                double left = Evaluate(context.GetChild(0), cache);
                for (int i = 1; i < context.ChildCount; i += 2) {
                    string opText = relExpr.GetChild(i).GetText();
                    double right = Evaluate(relExpr.GetChild(i + 1), cache);
                    switch (opText) {
                        case ">":
                            if (left > right)
                                return 1;
                            break;
                        case "<":
                            if (left < right)
                                return 1;
                            break;
                        case ">=":
                            if (left >= right)
                                return 1;
                            break;
                        case "<=":
                            if (left <= right)
                                return 1;
                            break;
                        case "==":
                            if (left == right)
                                return 1;
                            break;
                        case "!=":
                            if (left != right)
                                return 1;
                            break;
                        // An unknown operator throws only when reached, so a comparison that
                        // already returned 1 ends the loop before it.
                        default:
                            throw new ArgumentException("Unknown operator: " + opText);
                    }
                }
                // A lone operand is its own value.
                return context.ChildCount == 1 ? left : 0;
            }
            else if (context is EntryParser.TermContext termExpr) {
                // Addition and subtraction fold left to right, so 10 - 3 - 2 gives 5.
                double left = Evaluate(context.GetChild(0), cache);
                for (int i = 1; i < context.ChildCount; i += 2) {
                    string opText = termExpr.GetChild(i).GetText();
                    double right = Evaluate(termExpr.GetChild(i + 1), cache);
                    switch (opText) {
                        case "+":
                            left += right;
                            break;
                        case "-":
                            left -= right;
                            break;
                        default:
                            throw new ArgumentException("Unknown operator: " + opText);
                    }
                }
                return left;
            }
            else if (context is EntryParser.FactorContext factorExpr) {
                // Multiplication and division fold left to right in double arithmetic, so dividing
                // by zero gives infinity or NaN instead of an exception; 1 / 0 gives positive
                // infinity.
                double left = Evaluate(context.GetChild(0), cache);
                for (int i = 1; i < context.ChildCount; i += 2) {
                    string opText = factorExpr.GetChild(i).GetText();
                    double right = Evaluate(factorExpr.GetChild(i + 1), cache);
                    switch (opText) {
                        case "*":
                            left *= right;
                            break;
                        case "/":
                            left /= right;
                            break;
                        default:
                            throw new ArgumentException("Unknown operator: " + opText);
                    }
                }
                return left;
            }
            else if (context is EntryParser.ValueContext valueContext) {
                // The function name comes from its ID token, then the arguments are collected,
                // then the name picks the indicator.
                if (valueContext.GetChild(0) is EntryParser.Func_callContext funcContext) {
                    string funcName = funcContext.ID().GetText();
                    List<object> args = new List<object>();
                    // Arguments are collected in the order the pairs appear, as the text of each
                    // pair's value. Lookup below is by position only, so the key text does not
                    // select an argument.
                    foreach (var kvPairContext in funcContext.kv_pair()) {
                        // The last child of each pair is taken as the value text.
                        args.Add(kvPairContext.GetChild(kvPairContext.ChildCount - 1).GetText());
                    }
                    // Names match case-sensitively. Timeframe is read as text at position 0;
                    // period and shift are converted to int, but Close and Open read shift at
                    // position 1, so the same arguments in another order change meaning.
                    switch (funcName) {
                        case "RSI":
                            string rsiTimeframe = GetStringArgument(args, "timeframe", 0);
                            int rsiPeriod = GetArgument<int>(args, "period", 1);
                            int rsiShift = GetArgument<int>(args, "shift", 2);
                            return RSI(rsiTimeframe, rsiPeriod, rsiShift);
                        case "CCI":
                            string cciTimeframe = GetStringArgument(args, "timeframe", 0);
                            int cciPeriod = GetArgument<int>(args, "period", 1);
                            int cciShift = GetArgument<int>(args, "shift", 2);
                            return CCI(cciTimeframe, cciPeriod, cciShift);
                        case "Close":
                            string closeTimeframe = GetStringArgument(args, "timeframe", 0);
                            int closeShift = GetArgument<int>(args, "shift", 1);
                            return Close(closeTimeframe, closeShift);
                        case "Open":
                            string openTimeframe = GetStringArgument(args, "timeframe", 0);
                            int openShift = GetArgument<int>(args, "shift", 1);
                            return Open(openTimeframe, openShift);
                        default:
                            throw new ArgumentException("Unknown function: " + funcName);
                    }
                }
                else if (context.GetChild(0) is Antlr4.Runtime.Tree.ITerminalNode terminalNode) {
                    // A single token with no function call is either a literal or a name.
                    string text = terminalNode.GetText();
                    // A numeric literal is tried first, then true/false, then the cache. A cached
                    // name that also parses as a number is therefore never looked up. TryParse
                    // reads the invariant number format, whatever the current culture.
                    if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) {
                        return number;
                    }
                    if (text == "true") {
                        return 1;
                    }
                    if (text == "false") {
                        return 0;
                    }
                    // Reached only for text that is neither a number nor true/false.
                    if (cache.TryGetValue(text, out double cachedValue)) {
                        return cachedValue;
                    }
                    throw new ArgumentException("Unknown value: " + text);
                }
                else {
                    throw new ArgumentException("Invalid value");
                }
            }
            else {
                throw new ArgumentException("Invalid context type");
            }
        }

        /// <summary>
        /// The name is used only in error messages, and the position decides which argument is
        /// read. The argument text is converted to T in the invariant number format.
        /// </summary>
        static T GetArgument<T>(List<object> args, string name, int index) {
            if (index >= args.Count)
                throw new ArgumentException("Missing argument " + name);
            object arg = args[index];
            // Collected arguments are strings, so for T of int this test fails and the conversion
            // below parses the text, e.g. "14" gives 14.
            if (arg is T typedArg)
                return typedArg;
            // Only FormatException becomes an invalid-argument error; text such as "14.5" fails
            // that way, while an out-of-range value such as "99999999999" raises OverflowException
            // from Convert, which passes through unchanged.
            try { return (T)Convert.ChangeType(arg, typeof(T), CultureInfo.InvariantCulture); }
            catch (FormatException) { }
            throw new ArgumentException("Invalid argument " + name);
        }

        static string GetStringArgument(List<object> args, string name, int index) {
            if (index >= args.Count)
                throw new ArgumentException("Missing argument " + name);
            // Collected arguments are strings, so any present position succeeds and the text is
            // returned as is, with no check against known timeframes.
            string arg = args[index] as string;
            if (arg != null)
                return arg;
            throw new ArgumentException("Invalid argument " + name);
        }

        double RSI(string timeframe, int period, int shift) {
            return 0;
        }

        double CCI(string timeframe, int period, int shift) {
            return 0;
        }

        double Close(string timeframe, int shift) {
            return 0;
        }

        double Open(string timeframe, int shift) {
            return 0;
        }
    }
}
