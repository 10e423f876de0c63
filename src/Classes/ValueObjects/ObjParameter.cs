/*
 * Holds one tunable setting as text: its key, its type, its current value, a start/step/stop range
 * and an optimise flag. The value, start, step and stop setters check incoming text against type,
 * so type has to be assigned before them for any checking to happen. Validate repairs fields that
 * were stored before that. Static helpers find parameters by key, list their keys, and multiply
 * per-setting run counts into a total number of optimisation runs, using EADropDownData lists for
 * settings that have one. GetSaveObject and Load carry all eight fields out to JSON and back.
 */
using System;
using System.Collections.Generic;
using DalraTra.Classes.Utils;
using DalraTra.Classes.Contants;
using System.Text.Json;
using System.Dynamic;

namespace DalraTra.Classes.ValueObjects
{
    /// <summary>
    /// All text fields start as null. Because null is not equal to "", the first assignment to
    /// value, start, step or stop gets past the empty-text test and is checked against type.
    /// </summary>
    public class ObjParameter
    {
        /// <summary>
        /// Holds the number last assigned through dValue. It is saved and loaded, but Clone does
        /// not copy it.
        /// </summary>
        double _dValue;
        bool _optimise;
        string _key;
        string _value;
        string _type;
        string _start;
        string _step;
        string _stop;

        /// <summary>
        /// Setting this also overwrites value with the number's default ToString text, so the two
        /// stay in step until value is set again. Not a grid column: a committed grid cell would
        /// overwrite value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double dValue
        {
            get => _dValue;
            set
            {
                _dValue = value;
                this.value = _dValue.ToString();
            }
        }

        public bool optimise
        {
            get => _optimise;
            set => _optimise = value;
        }

        public string key
        {
            get => _key;
            set => _key = value;
        }

        /// <summary>
        /// With type INT, text that IsNumber rejects is stored as "0". With DECIMAL, text that
        /// IsDecimalNumber accepts is kept, text that only IsNumber accepts gets ".0" appended (so
        /// if "5" passes only IsNumber it becomes "5.0"), and anything else becomes "0.0". With any
        /// other type, the text is stored as given.
        /// </summary>
        public string value
        {
            get => _value;
            set
            {
                if (type == ParameterTypes.INT)
                {
                    // The test reads the stored text, not the incoming text. While _value is
                    // empty, an INT or DECIMAL assignment is dropped and value stays empty.
                    if (_value != "")
                    {
                        if (GeneralUtils.IsNumber(value))
                            _value = value;
                        else
                            _value = "0";
                    }
                }
                else if (type == ParameterTypes.DECIMAL)
                {
                    if (_value != "")
                    {
                        if (GeneralUtils.IsDecimalNumber(value))
                            _value = value;
                        else if (GeneralUtils.IsNumber(value))
                            _value = value + ".0";
                        else
                            _value = "0.0";
                    }
                }
                else
                {
                    _value = value;
                }
            }
        }

        public string type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// start, step and stop follow the same type-driven rules as value, each testing its own
        /// stored field. GetOptimisationCount converts all three to numbers.
        /// </summary>
        public string start
        {
            get => _start;
            set
            {
                if (type == ParameterTypes.INT)
                {
                    if (_start != "")
                    {
                        if (GeneralUtils.IsNumber(value))
                            _start = value;
                        else
                            _start = "0";
                    }
                }
                else if (type == ParameterTypes.DECIMAL)
                {
                    if (_start != "")
                    {
                        if (GeneralUtils.IsDecimalNumber(value))
                            _start = value;
                        else if (GeneralUtils.IsNumber(value))
                            _start = value + ".0";
                        else
                            _start = "0.0";
                    }
                }
                else
                {
                    _start = value;
                }
            }
        }

        /// <summary>
        /// A step of 0 gets through these checks. GetOptimisationCount then leaves that setting out
        /// of its product, unless the setting has a dropdown list.
        /// </summary>
        public string step
        {
            get => _step;
            set
            {
                if (type == ParameterTypes.INT)
                {
                    if (_step != "")
                    {
                        if (GeneralUtils.IsNumber(value))
                            _step = value;
                        else
                            _step = "0";
                    }
                }
                else if (type == ParameterTypes.DECIMAL)
                {
                    if (_step != "")
                    {
                        if (GeneralUtils.IsDecimalNumber(value))
                            _step = value;
                        else if (GeneralUtils.IsNumber(value))
                            _step = value + ".0";
                        else
                            _step = "0.0";
                    }
                }
                else
                {
                    _step = value;
                }
            }
        }

        public string stop
        {
            get => _stop;
            set
            {
                if (type == ParameterTypes.INT)
                {
                    if (_stop != "")
                    {
                        if (GeneralUtils.IsNumber(value))
                            _stop = value;
                        else
                            _stop = "0";
                    }
                }
                else if (type == ParameterTypes.DECIMAL)
                {
                    if (_stop != "")
                    {
                        if (GeneralUtils.IsDecimalNumber(value))
                            _stop = value;
                        else if (GeneralUtils.IsNumber(value))
                            _stop = value + ".0";
                        else
                            _stop = "0.0";
                    }
                }
                else
                {
                    _stop = value;
                }
            }
        }

        /// <summary>
        /// Re-checks all four text fields against the current type. This catches fields that were
        /// stored unchecked because type was assigned after them, as Clone and Load do.
        /// </summary>
        public void Validate()
        {
            // Types other than DECIMAL and INT leave every field untouched. Each reset goes
            // through its setter, so the empty-stored-text rule above still applies.
            if (type == ParameterTypes.DECIMAL)
            {
                if (!GeneralUtils.IsDecimalNumber(value))
                    value = "0.0";
                if (!GeneralUtils.IsDecimalNumber(start))
                    start = "0.0";
                if (!GeneralUtils.IsDecimalNumber(step))
                    step = "0.0";
                if (!GeneralUtils.IsDecimalNumber(stop))
                    stop = "0.0";
            }
            else if (type == ParameterTypes.INT)
            {
                if (!GeneralUtils.IsNumber(value))
                    value = "0";
                if (!GeneralUtils.IsNumber(start))
                    start = "0";
                if (!GeneralUtils.IsNumber(step))
                    step = "0";
                if (!GeneralUtils.IsNumber(stop))
                    stop = "0";
            }
        }

        /// <summary>
        /// The initializer assigns value, start, stop and step before type. On the new object they
        /// therefore pass the setters unchecked and are copied exactly as the source holds them.
        /// dValue is not copied and stays 0.
        /// </summary>
        public ObjParameter Clone()
        {
            return new ObjParameter()
            {
                key = key,
                value = value,
                start = start,
                stop = stop,
                step = step,
                type = type,
                optimise = optimise,
            };
        }

        #region Common Methods

        /// <summary>
        /// Scans in order and returns the first parameter whose key equals the given key by
        /// ordinal, case-sensitive comparison, or null if none does. A null list throws.
        /// </summary>
        public static ObjParameter GetFromKey(
            List<ObjParameter> list,
            string key
        )
        {
            for (int a = 0; a < list.Count; a++)
                if (list[a].key == key)
                    return list[a];
            return null;
        }

        /// <summary>
        /// Keys come out in list order, including duplicates and null keys.
        /// </summary>
        public static List<string> GetKeyList(
            List<ObjParameter> list
        )
        {
            List<string> keyList = new List<string>();
            for (int a = 0; a < list.Count; a++)
                keyList.Add(list[a].key);
            return keyList;
        }

        /// <summary>
        /// Multiplies together the run counts of every optimised INT or DECIMAL setting; unflagged
        /// settings and other types contribute nothing. For example, one setting with 5 runs and
        /// another with 3 give 15. If settings is null or nothing is counted, the result is 0, not
        /// 1.
        /// </summary>
        public static long GetOptimisationCount(
            List<ObjParameter> settings,
            string ea
        )
        {
            long expectedCount = 0;
            if (settings != null)
            {
                // The dropdown lists for ea are fetched once here and reused for every setting in
                // the loop.
                List<ObjEADropDown> dropDowns = EADropDownData.GetDropDowns(ea);
                for (int a = 0; a < settings.Count; a++)
                {
                    if (settings[a].optimise)
                    {
                        if (settings[a].type == ParameterTypes.DECIMAL || settings[a].type == ParameterTypes.INT)
                        {
                            // The range direction is ignored. Start 10, stop 50, step 10 gives
                            // range = 40, stepSize = 10, runs = ceil(40 / 10) + 1 = 5.
                            var range = Math.Abs(ConvertUtils.StringToDouble(settings[a].stop) - ConvertUtils.StringToDouble(settings[a].start));
                            var stepSize = Math.Abs(ConvertUtils.StringToDouble(settings[a].step));

                            // When stepSize is 0 this division is not a usable count, but the
                            // stepSize > 0 check below then leaves runs out of the product.
                            var runs = (long)Math.Ceiling(range / stepSize) + 1;
                            var dd = EADropDownData.GetDropDown(dropDowns, settings[a].key);
                            // The fallback applies only when no dropdown was found and the
                            // lowercased key contains "timeframe". It builds a nine-entry list for
                            // this setting alone and stores it nowhere.
                            if (dd == null && settings[a].key != null && settings[a].key.ToLower().Contains("timeframe"))
                            {
                                // add as timeframe if not included in our EADropDownData class
                                dd = new ObjEADropDown(settings[a].key);
                                dd.values.Add(new ObjEADropDownValue("M1", "1"));
                                dd.values.Add(new ObjEADropDownValue("M5", "5"));
                                dd.values.Add(new ObjEADropDownValue("M15", "15"));
                                dd.values.Add(new ObjEADropDownValue("M30", "30"));
                                dd.values.Add(new ObjEADropDownValue("H1", "60"));
                                dd.values.Add(new ObjEADropDownValue("H4", "240"));
                                dd.values.Add(new ObjEADropDownValue("D1", "1440"));
                                dd.values.Add(new ObjEADropDownValue("W1", "10080"));
                                dd.values.Add(new ObjEADropDownValue("MN1", "43200"));
                            }

                            // Dropdown settings count the entries from the start value's position
                            // to the end of the list, ignoring stop and step. Setting stepSize to 1 keeps
                            // them in the product even when step is 0.
                            if (dd != null)
                            {
                                runs = 0;
                                // Counting from the start's index to the end of the list gives
                                // Count minus index runs. For example, nine entries with start at
                                // index 2 give 7 runs. What GetValueIdx returns for a start that
                                // is not in the list determines this count.
                                for (var i = dd.GetValueIdx(settings[a].start); i < dd.values.Count; i++)
                                    runs++;
                                stepSize = 1;
                            }

                            if (stepSize > 0)
                            {
                                // expectedCount stays 0 until the first counted setting, which
                                // sets it directly instead of being multiplied into 0.
                                if (expectedCount == 0)
                                    expectedCount = runs;
                                else
                                    expectedCount *= runs;
                            }
                        }
                    }
                }
            }
            return expectedCount;
        }

        #endregion

        #region Save / Load

        /// <summary>
        /// Builds an ExpandoObject with one member per field, named exactly as Load reads them, so
        /// a written-out object can be read back by Load.
        /// </summary>
        public dynamic GetSaveObject()
        {
            dynamic data = new ExpandoObject();
            data.dValue = dValue;
            data.optimise = optimise;
            data.key = key;
            data.value = value;
            data.type = type;
            data.start = start;
            data.step = step;
            data.stop = stop;
            return data;
        }

        /// <summary>
        /// Reads the same eight members that GetSaveObject writes. Missing or mistyped members are
        /// handled by the GeneralUtils getters.
        /// </summary>
        public void Load(JsonElement json)
        {
            // dValue is set first, which writes its text into value; the loaded value then
            // replaces that text. value is assigned before type, so on a fresh object it is stored
            // unchecked, while start, step and stop are checked against the loaded type.
            dValue = GeneralUtils.GetJsonDouble(json, "dValue");
            optimise = GeneralUtils.GetJsonBoolean(json, "optimise");
            key = GeneralUtils.GetJsonString(json, "key");
            value = GeneralUtils.GetJsonString(json, "value");
            type = GeneralUtils.GetJsonString(json, "type");
            start = GeneralUtils.GetJsonString(json, "start");
            step = GeneralUtils.GetJsonString(json, "step");
            stop = GeneralUtils.GetJsonString(json, "stop");
        }

        #endregion
    }
}
