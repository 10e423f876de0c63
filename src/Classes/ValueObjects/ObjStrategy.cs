/*
 * Keeps one strategy's trading and tester settings, plus its lists of inputs and actions, in a
 * JSON file at filename. The constructor stores the path and calls Load. Load either reads the
 * file into the properties and child objects, or fills defaults and writes them at once through
 * Save when no file exists. Save rebuilds a dynamic object under the same keys and serializes it
 * with Newtonsoft.Json, replacing the file. The lookup and delete methods walk the two lists by id
 * and ask each child to search its own nested objects.
 */
using Antlr4.Runtime;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace DalraTra.Classes.ValueObjects {
    public class ObjStrategy {
        /// <summary>
        /// Set once by the constructor; Save writes to this path and overwrites the file each time.
        /// </summary>
        public string? filename = null;

        private string _name = null!;
        public string name {
            get => _name;
            set {
                _name = value;
            }
        }
        private int _slippage;
        public int slippage {
            get => _slippage;
            set {
                _slippage = value;
            }
        }
        private bool _closeAllButtons;
        public bool closeAllButtons {
            get => _closeAllButtons;
            set {
                _closeAllButtons = value;
            }
        }
        private string _positionComment = null!;
        public string positionComment {
            get => _positionComment;
            set {
                _positionComment = value;
            }
        }
        private int _magicOrderNumber;
        public int magicOrderNumber {
            get => _magicOrderNumber;
            set {
                _magicOrderNumber = value;
            }
        }
        private double _lots;
        public double lots {
            get => _lots;
            set {
                _lots = value;
            }
        }
        private double _lotMultiplier;
        public double lotMultiplier {
            get => _lotMultiplier;
            set {
                _lotMultiplier = value;
            }
        }
        private int _lotMultiplierGroups;
        public int lotMultiplierGroups {
            get => _lotMultiplierGroups;
            set {
                _lotMultiplierGroups = value;
            }
        }
        private double _lotLimit;
        public double lotLimit {
            get => _lotLimit;
            set {
                _lotLimit = value;
            }
        }
        private bool _startLotBasedOnBalance;
        public bool startLotBasedOnBalance {
            get => _startLotBasedOnBalance;
            set {
                _startLotBasedOnBalance = value;
            }
        }
        private int _startLotBalance;
        public int startLotBalance {
            get => _startLotBalance;
            set {
                _startLotBalance = value;
            }
        }

        private string _testerSymbol = null!;
        public string testerSymbol {
            get => _testerSymbol;
            set {
                _testerSymbol = value;
            }
        }
        private int _testerTimeFrame;
        public int testerTimeFrame {
            get => _testerTimeFrame;
            set {
                _testerTimeFrame = value;
            }
        }
        private string _testerStartDate = null!;
        public string testerStartDate {
            get => _testerStartDate;
            set {
                _testerStartDate = value;
            }
        }
        private string _testerEndDate = null!;
        public string testerEndDate {
            get => _testerEndDate;
            set {
                _testerEndDate = value;
            }
        }
        /// <summary>
        /// Load appends to these lists and never clears them, so they hold exactly the file's
        /// children only because Load runs once, from the constructor.
        /// </summary>
        public BindingList<ObjStrategyInput> inputs = new BindingList<ObjStrategyInput>();
        public BindingList<ObjStrategyAction> actions = new BindingList<ObjStrategyAction>();

        /// <summary>
        /// Creating a strategy for a path that does not exist has a side effect: Load writes a new
        /// file with default values there.
        /// </summary>
        public ObjStrategy(string filename) {
            this.filename = filename;
            Load();
        }

        private void Load() {
            if (File.Exists(filename)) {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filename));
                JsonElement root = doc.RootElement;
                // Clone gives an element that does not depend on the parsed document, so it stays
                // readable after that document is disposed at the end of this block.
                JsonElement json = root.Clone();
                // Each key read here must match the member name Save assigns, or a value saved in
                // one run is not read back in the next.
                name = json.GetJsonString("name");
                slippage = json.GetJsonInt("slippage");
                closeAllButtons = json.GetJsonBoolean("closeAllButtons");
                positionComment = json.GetJsonString("positionComment");
                magicOrderNumber = json.GetJsonInt("magicOrderNumber");
                lots = json.GetJsonDouble("lots");
                lotMultiplier = json.GetJsonDouble("lotMultiplier");
                lotMultiplierGroups = json.GetJsonInt("lotMultiplierGroups");
                lotLimit = json.GetJsonDouble("lotLimit");
                startLotBasedOnBalance = json.GetJsonBoolean("startLotBasedOnBalance");
                startLotBalance = json.GetJsonInt("startLotBalance");

                testerSymbol = json.GetJsonString("testerSymbol");
                testerTimeFrame = json.GetJsonInt("testerTimeFrame");
                testerStartDate = json.GetJsonString("testerStartDate");
                testerEndDate = json.GetJsonString("testerEndDate");
                
                // Children are added in file order, and Save writes them back by index in that
                // same order, so their order survives a save and reload.
                List<JsonElement> inputsData = json.GetJsonChildren("inputs");
                for (int i = 0; i < inputsData.Count(); i++) {
                    ObjStrategyInput objStrategyInput = new ObjStrategyInput();
                    objStrategyInput.Load(inputsData[i]);
                    inputs.Add(objStrategyInput);
                }

                List<JsonElement> actionsData = json.GetJsonChildren("actions");
                for (int i = 0; i < actionsData.Count(); i++) {
                    // The empty string only satisfies the constructor; the child's own Load then
                    // fills it from the JSON element.
                    ObjStrategyAction objStrategyAction = new ObjStrategyAction("");
                    objStrategyAction.Load(actionsData[i]);
                    actions.Add(objStrategyAction);
                }
            } else {
                // Defaults for a new strategy; Save at the end of this branch persists them so
                // later loads take the file branch.
                name = "New Strategy";
                slippage = 1;
                closeAllButtons = false;
                positionComment = "DalraTra";
                // A random magic number, so new strategies are unlikely to share one.
                magicOrderNumber = RandomUtils.GetRandomInt(1000, 1000000);
                lots = 0.01;
                lotMultiplier = 1.00;
                lotMultiplierGroups = 1;
                lotLimit = 0.00;
                startLotBasedOnBalance = false;
                startLotBalance = 1000;
                testerSymbol = "EURUSD";
                testerTimeFrame = TimeFrameTypes.H1;
                // Moves a weekend end date back to Friday. A Sunday goes back one day to Saturday,
                // and the next check moves Saturday back to Friday, two days in all; a Saturday
                // moves one day.
                var date = DateTime.Now;
                if(date.DayOfWeek == DayOfWeek.Sunday) {
                    date = date.AddDays(-1);
                }
                if(date.DayOfWeek == DayOfWeek.Saturday) {
                    date = date.AddDays(-1);
                }
                // Builds year-month-day with month and day padded to two digits, for example month
                // 3, day 5 gives "-03-05"; the year is not padded.
                testerEndDate = date.Year + "-" + date.Month.ToString().PadLeft(2, '0') + "-" + date.Day.ToString().PadLeft(2, '0');
                // The start date is seven days before the end date and falls on the same weekday,
                // so it is never a weekend either.
                date = date.AddDays(-7);
                testerStartDate = date.Year + "-" + date.Month.ToString().PadLeft(2, '0') + "-" + date.Day.ToString().PadLeft(2, '0');
                Save();
            }
        }

        public void Save() {
            // ExpandoObject lets members be added by name, and Newtonsoft.Json writes each one as
            // a JSON property of that name.
            dynamic obj = new ExpandoObject();
            obj.name = name;
            obj.slippage = slippage;
            obj.closeAllButtons = closeAllButtons;
            obj.positionComment = positionComment;
            obj.magicOrderNumber = magicOrderNumber;
            obj.lots = lots;
            obj.lotMultiplier = lotMultiplier;
            obj.lotMultiplierGroups = lotMultiplierGroups;
            obj.lotLimit = lotLimit;
            obj.startLotBasedOnBalance = startLotBasedOnBalance;
            obj.startLotBalance = startLotBalance;
            obj.testerSymbol = testerSymbol;
            obj.testerTimeFrame = testerTimeFrame;
            obj.testerEndDate = testerEndDate;
            obj.testerStartDate = testerStartDate;
            // Arrays are sized to the current counts and then filled slot by slot with each
            // child's own save object.
            obj.inputs = new ExpandoObject[inputs.Count];
            obj.actions = new ExpandoObject[actions.Count];
            for (int i = 0; i < inputs.Count; i++) {
                obj.inputs[i] = inputs[i].GetSaveObject();
            }
            for (int i = 0; i < actions.Count; i++) {
                obj.actions[i] = actions[i].GetSaveObject();
            }
            string json = JsonConvert.SerializeObject(obj);
            File.WriteAllText(filename, json);
        }

        /// <summary>
        /// Returns true once one matching object has been removed. Inputs are searched first: a
        /// top-level id match is removed from the list, otherwise that input is asked to delete the
        /// id among its nested objects. Actions are searched the same way only if no input matched.
        /// Only the first match is removed, and ids are compared as strings through ToString.
        /// </summary>
        public bool DeleteObject(string id) {
            bool found = false;
            for (int i = 0; i < inputs.Count; i++) {
                if(inputs[i].id.ToString() == id) {
                    inputs.RemoveAt(i);
                    found = true;
                    // The loop breaks right after RemoveAt, so it never goes on indexing a list
                    // that has just shifted.
                    break;
                } else {
                    found = inputs[i].DeleteObject(id);
                    if (found) {
                        break;
                    }
                }
            }
            if (!found) {
                for (int i = 0; i < actions.Count; i++) {
                    if(actions[i].id.ToString() == id) {
                        actions.RemoveAt(i);
                        found = true;
                        break;
                    } else {
                        found = actions[i].DeleteObject(id);
                        if (found) {
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Matches only top-level inputs by id; nested calcs are found through GetCalcByID. Returns
        /// null when nothing matches.
        /// </summary>
        public ObjStrategyInput? GetInputByID(string id) {
            ObjStrategyInput? input = null;
            for (int i = 0; i < inputs.Count; i++) {
                if (inputs[i].id.ToString() == id) {
                    input = inputs[i];
                    break;
                }
            }
            return input;
        }

        /// <summary>
        /// Delegates to each input in list order and returns the first non-null result; it stays
        /// null for an empty list or when no input holds the id.
        /// </summary>
        public ObjCalc? GetCalcByID(string id) {
            ObjCalc? calc = null;
            for (int i = 0; i < inputs.Count; i++) {
                calc = inputs[i].GetCalcByID(id);
                if(calc != null) {
                    break;
                }
            }
            return calc;
        }

        /// <summary>
        /// Matches only top-level actions; rules nested inside actions are found through
        /// GetRuleByID.
        /// </summary>
        public ObjStrategyAction? GetActionByID(string id) {
            ObjStrategyAction? action = null;
            for (int i = 0; i < actions.Count; i++) {
                if (actions[i].id.ToString() == id) {
                    action = actions[i];
                    break;
                }
            }
            return action;
        }

        /// <summary>
        /// Like GetCalcByID, but searches actions for a rule and returns the first match found in
        /// list order, or null.
        /// </summary>
        public ObjRule? GetRuleByID(string id) {
            ObjRule? rule = null;
            for (int i = 0; i < actions.Count; i++) {
                rule = actions[i].GetRuleByID(id);
                if (rule != null) {
                    break;
                }
            }
            return rule;
        }
    }
}
