/*
 * Builds the catalogue of fixed-choice settings for an expert advisor file and lets callers look
 * up one setting by its id. GetDropDowns trims and lowercases the file name and, for exactly two
 * recognized names, returns a list of ObjEADropDown entries; each pairs a setting id with the
 * label-and-value choices a user may pick, and any other name yields an empty list. GetDropDown
 * then scans such a list for the entry whose id equals a key. The usual order is one GetDropDowns
 * call, then as many GetDropDown lookups on its result as needed. Choice lists used by many
 * settings are built once per call and handed to each setting that uses them. On/off settings are
 * gathered by name and turned into true/false dropdowns in a single loop at the end.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    /// <summary>
    /// Holds no state of its own: both methods are static and neither touches any field. Every call
    /// to GetDropDowns builds brand-new lists and dropdown objects, so two calls never return the
    /// same instances. A caller that needs many lookups should keep one result and pass it to
    /// GetDropDown each time rather than rebuild the catalogue per lookup.
    /// </summary>
    public class EADropDownData
    {

        /// <summary>
        /// Returns the first entry in dropDowns whose id equals key, or null when none does, which
        /// includes an empty list. The test is the ordinal, case-sensitive string ==, so a key of
        /// "timeframe" will not find an id of "TimeFrame"; only the advisor file name in
        /// GetDropDowns is lowercased, never the setting ids. Because the scan stops at the first
        /// hit, the earlier of two entries sharing an id wins. In lists from GetDropDowns that
        /// means an explicitly built dropdown shadows a true/false one of the same name, since the
        /// true/false entries are appended last. A null dropDowns makes the Count access throw.
        /// </summary>
        public static ObjEADropDown? GetDropDown(List<ObjEADropDown> dropDowns, string key)
        {
            // The loop visits entries in list order, which for a GetDropDowns result is the order
            // the blocks below add them. A lookup therefore costs time in proportion to the
            // entry's position. A setting near the end, such as one of the true/false switches, is
            // reached only after every earlier entry has been compared.
            for (int i = 0; i < dropDowns.Count; i++)
            {
                // Equality here is string ==, which compares contents and treats two nulls as
                // equal. A null key therefore matches only an entry whose id is null, and an empty
                // key matches only an empty id. No trimming or case folding is applied to either
                // side, so the caller must pass the id exactly as it is spelled in GetDropDowns.
                if (dropDowns[i].id == key) { return dropDowns[i]; }
            }
            // Null is the only "not found" signal; no exception is raised for an unknown key.
            // Callers must check for null before reading the result's values, or the first member
            // access on it will throw.
            return null;
        }

        /// <summary>
        /// Returns the dropdown catalogue for a recognized advisor file, or an empty list that is
        /// never null for any other name, so callers can iterate the result without a null check.
        /// For a recognized name the result holds the explicitly built dropdowns first, in the
        /// order their blocks appear, followed by one true/false dropdown per name in ddNames, in
        /// the order the names were added. Both recognized names receive exactly the same
        /// catalogue.
        /// </summary>
        public static List<ObjEADropDown> GetDropDowns(string ea)
        {
            // ret collects the dropdowns in insertion order. That order is what GetDropDown scans
            // and what a caller sees when listing the settings. Returning ret unfilled is how an
            // unrecognized file name is reported.
            List<ObjEADropDown> ret = new List<ObjEADropDown>();
            // Trim and then ToLower make the file-name match ignore surrounding whitespace and
            // letter case. For example, "  Name.EX4 " becomes "name.ex4" before the comparison
            // below. ToLower with no argument applies the current culture's casing rules.
            // Reassigning ea changes only the local copy of the reference, not the caller's
            // string.
            ea = GeneralUtils.Trim(ea).ToLower();

            // Only these two exact lowercase file names, extension included, unlock the catalogue,
            // and both get the identical set. A name lacking the ".ex4" suffix or spelled any
            // other way skips the whole block and returns ret still empty. Adding another advisor
            // that takes the same settings means adding its lowercase file name to this condition.
            if (ea == "minerva pro strategy builder.ex4" || ea == "lanrinixbreakoutedgeea.ex4")
            {
                // opd is a scratch variable reused by every block below. Each block assigns a new
                // ObjEADropDown to it, fills or assigns its choices, and adds it to ret. The
                // ret.Add must come before the next reassignment; otherwise the dropdown built in
                // that block is lost and never reaches the result.
                ObjEADropDown opd;
                // Shared choice list for the timeframe settings. The value numbers grow with the
                // period named by each label: M5 is 5, H1 is 60, H4 is 240 (4 × 60), D1 is 1440
                // (24 × 60), W1 is 10080 (7 × 1440) and MN1 is 43200 (30 × 1440). A setting holds
                // the value string, not the label or list position, so H1 is represented as "60"
                // rather than as position 4.
                List<ObjEADropDownValue> timeframes = new List<ObjEADropDownValue>();
                // Choices are added from shortest to longest period, and that is the order in
                // which they are offered. Because this single list is given to many settings,
                // inserting or removing an entry here changes the choices of each dropdown that is
                // later assigned timeframes. No separate edit per setting is needed or possible.
                timeframes.Add(new ObjEADropDownValue("M1", "1"));
                timeframes.Add(new ObjEADropDownValue("M5", "5"));
                timeframes.Add(new ObjEADropDownValue("M15", "15"));
                timeframes.Add(new ObjEADropDownValue("M30", "30"));
                timeframes.Add(new ObjEADropDownValue("H1", "60"));
                timeframes.Add(new ObjEADropDownValue("H4", "240"));
                timeframes.Add(new ObjEADropDownValue("D1", "1440"));
                timeframes.Add(new ObjEADropDownValue("W1", "10080"));
                timeframes.Add(new ObjEADropDownValue("MN1", "43200"));
                // Seven price choices coded "0" through "6" in list order, so here position and
                // code coincide: CLOSE is "0" and WEIGHTED is "6". This list is handed to the
                // price settings of most indicators. The stochastic price settings use priceModes2
                // instead, so a change here does not reach them.
                List<ObjEADropDownValue> priceModes1 = new List<ObjEADropDownValue>();
                priceModes1.Add(new ObjEADropDownValue("CLOSE", "0"));
                priceModes1.Add(new ObjEADropDownValue("OPEN", "1"));
                priceModes1.Add(new ObjEADropDownValue("HIGH", "2"));
                priceModes1.Add(new ObjEADropDownValue("LOW", "3"));
                priceModes1.Add(new ObjEADropDownValue("MEDIAN", "4"));
                priceModes1.Add(new ObjEADropDownValue("TYPICAL", "5"));
                priceModes1.Add(new ObjEADropDownValue("WEIGHTED", "6"));
                // Four averaging methods coded "0" to "3" in list order. This list is assigned to
                // the settings whose ids contain MAMode, MAMethod or MAType, and to the Renko and
                // Surge fast and slow method settings. Extending it extends all of them at once.
                List<ObjEADropDownValue> maModes = new List<ObjEADropDownValue>();
                maModes.Add(new ObjEADropDownValue("SMA", "0"));
                maModes.Add(new ObjEADropDownValue("EMA", "1"));
                maModes.Add(new ObjEADropDownValue("SMMA", "2"));
                maModes.Add(new ObjEADropDownValue("LWMA", "3"));
                // A two-choice price list coded "0" and "1", assigned only to the stochastic Price
                // settings in the exit, the two filters and the two entries. Giving one of those
                // settings priceModes1 instead would offer codes "2" to "6", which this list does
                // not contain.
                List<ObjEADropDownValue> priceModes2 = new List<ObjEADropDownValue>();
                priceModes2.Add(new ObjEADropDownValue("LOW HIGH", "0"));
                priceModes2.Add(new ObjEADropDownValue("CLOSE CLOSE", "1"));
                // Labels "false" and "true" map to "0" and "1", in that order. This list is given
                // to each name collected in ddNames by the loop at the end of the block, so every
                // on/off switch in the catalogue offers exactly these two choices.
                List<ObjEADropDownValue> boolVals = new List<ObjEADropDownValue>();
                boolVals.Add(new ObjEADropDownValue("false", "0"));
                boolVals.Add(new ObjEADropDownValue("true", "1"));

                // The labels carry a unit suffix while the values hold only the number: "50MS" is
                // represented as "50". Only these six frequencies are offered, so a value outside
                // 10, 50, 100, 150, 200 and 250 cannot be chosen through this dropdown.
                opd = new ObjEADropDown("TimerFrequency");
                opd.values.Add(new ObjEADropDownValue("10MS", "10"));
                opd.values.Add(new ObjEADropDownValue("50MS", "50"));
                opd.values.Add(new ObjEADropDownValue("100MS", "100"));
                opd.values.Add(new ObjEADropDownValue("150MS", "150"));
                opd.values.Add(new ObjEADropDownValue("200MS", "200"));
                opd.values.Add(new ObjEADropDownValue("250MS", "250"));
                ret.Add(opd);

                // Unlike the shared lists, this one-off list is filled in place through
                // opd.values.Add. That requires a freshly constructed ObjEADropDown to start with
                // a values list that is not null. The four codes run from "0" to "3" in list
                // order.
                opd = new ObjEADropDown("MoneyManagementType");
                opd.values.Add(new ObjEADropDownValue("RISK", "0"));
                opd.values.Add(new ObjEADropDownValue("BALANCE", "1"));
                opd.values.Add(new ObjEADropDownValue("EQUITY", "2"));
                opd.values.Add(new ObjEADropDownValue("MARGIN", "3"));
                ret.Add(opd);

                // Three choices with OFF at "0" and the two languages at "1" and "2". Because this
                // list is private to the dropdown, adding another choice affects this setting
                // only.
                opd = new ObjEADropDown("Voice");
                opd.values.Add(new ObjEADropDownValue("OFF", "0"));
                opd.values.Add(new ObjEADropDownValue("ENGLISH", "1"));
                opd.values.Add(new ObjEADropDownValue("GERMAN", "2"));
                ret.Add(opd);

                // MARKET, STOP and LIMIT are coded "0", "1" and "2". Blocks in this form build a
                // list owned by one dropdown, so edits here do not spill into any other setting,
                // in contrast with the shared lists assigned by reference.
                opd = new ObjEADropDown("EntryType");
                opd.values.Add(new ObjEADropDownValue("MARKET", "0"));
                opd.values.Add(new ObjEADropDownValue("STOP", "1"));
                opd.values.Add(new ObjEADropDownValue("LIMIT", "2"));
                ret.Add(opd);

                // The first of many settings assigned the shared timeframes list. Here the list is
                // assigned rather than appended to, so whatever choices timeframes holds at this
                // point become this setting's choices. Nothing is added through this setting's own
                // list.
                opd = new ObjEADropDown("TakeProfitATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StopLossATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Two choices, OR as "0" and AND as "1". The same two-code pattern appears in
                // several Type lists further down, but each builds its own list.
                opd = new ObjEADropDown("ExitType");
                opd.values.Add(new ObjEADropDownValue("OR", "0"));
                opd.values.Add(new ObjEADropDownValue("AND", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("HedgingExitRSITimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // HedgingExitRSIPrice is the first setting assigned priceModes1. From here on,
                // price settings follow the same one-line assignment, so changing the seven price
                // choices happens in one place for all of them except the stochastic ones.
                opd = new ObjEADropDown("HedgingExitRSIPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Five choices coded "0" to "4". The AggressiveTrailingExitType list below is
                // built separately and has the same first four labels and codes but no TIME entry.
                // The two lists must therefore be edited independently, and a "4" is a valid
                // choice only for this one.
                opd = new ObjEADropDown("AdaptiveTrailingExitType");
                opd.values.Add(new ObjEADropDownValue("TICK", "0"));
                opd.values.Add(new ObjEADropDownValue("TICK POSITIVE", "1"));
                opd.values.Add(new ObjEADropDownValue("TIMEFRAME", "2"));
                opd.values.Add(new ObjEADropDownValue("TIMEFRAME POSITIVE", "3"));
                opd.values.Add(new ObjEADropDownValue("TIME", "4"));
                ret.Add(opd);

                opd = new ObjEADropDown("AdaptiveTrailingExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Four choices coded "0" to "3", matching the first four of
                // AdaptiveTrailingExitType. This is a fresh list, not a reference to the adaptive
                // one, so the two stay independent.
                opd = new ObjEADropDown("AggressiveTrailingExitType");
                opd.values.Add(new ObjEADropDownValue("TICK", "0"));
                opd.values.Add(new ObjEADropDownValue("TICK POSITIVE", "1"));
                opd.values.Add(new ObjEADropDownValue("TIMEFRAME", "2"));
                opd.values.Add(new ObjEADropDownValue("TIMEFRAME POSITIVE", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("AggressiveTrailingExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ATRTimedExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // STANDARD is "0" and INVERSE is "1". This choice is separate from
                // ATRTimedExitTimeFrame just above, which draws on the shared timeframes list.
                opd = new ObjEADropDown("ATRTimedExitType");
                opd.values.Add(new ObjEADropDownValue("STANDARD", "0"));
                opd.values.Add(new ObjEADropDownValue("INVERSE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("AveragingTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Four stop-loss styles coded "0" to "3" in list order. The averaging feature also
                // owns AveragingTimeFrame, AveragingStepATRTimeFrame and AveragingRSIHookTimeFrame
                // around it, each assigned timeframes.
                opd = new ObjEADropDown("AveragingStopLossType");
                opd.values.Add(new ObjEADropDownValue("STANDARD", "0"));
                opd.values.Add(new ObjEADropDownValue("AVERAGE", "1"));
                opd.values.Add(new ObjEADropDownValue("WIDE", "2"));
                opd.values.Add(new ObjEADropDownValue("TIGHT", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("AveragingStepATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AveragingRSIHookTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The RSI hook used by averaging takes its price from priceModes1, like the other
                // RSI-based price settings in the exits, filters and entries.
                opd = new ObjEADropDown("AveragingRSIHookPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerExitPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BreakEvenStartATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIExitPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("FractalExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The MA exit gets four averaging settings: slow mode, slow price, fast mode and
                // fast price. The modes receive maModes and the prices priceModes1. The same
                // four-setting pattern repeats for both MA filters, both MA entries and, by name,
                // the neural-network MA inputs.
                opd = new ObjEADropDown("MAExitSlowMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAExitSlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAExitFastMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAExitFastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Codes start at "4" and run to "7", so a code cannot be derived from a choice's
                // position: SEPARATION, the second entry, is "5", not "1". MAEntryType below also
                // codes SEPARATION as "5" but starts with THRESHOLD at "3", while PRICE CROSS
                // appears only in this list.
                opd = new ObjEADropDown("MAExitType");
                opd.values.Add(new ObjEADropDownValue("CROSS", "4"));
                opd.values.Add(new ObjEADropDownValue("SEPARATION", "5"));
                opd.values.Add(new ObjEADropDownValue("PRICE SEPARATION", "6"));
                opd.values.Add(new ObjEADropDownValue("PRICE CROSS", "7"));
                ret.Add(opd);

                opd = new ObjEADropDown("RSIExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIExitPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("StochExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochExitMAMode");
                opd.values = maModes;
                ret.Add(opd);

                // One of the stochastic price settings, so it is given priceModes2 with its two
                // codes rather than the seven-code priceModes1 used by the RSI exit just above.
                opd = new ObjEADropDown("StochExitPrice");
                opd.values = priceModes2;
                ret.Add(opd);

                opd = new ObjEADropDown("TimedExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrailingStopATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrailingStopPSarTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Filters come in pairs: a base filter and a variant with "2" after "Filter". Each
                // has its own TimeFrame dropdown and, where it has a price setting, its own Price
                // dropdown, and both members of a pair receive the same shared lists.
                opd = new ObjEADropDown("ADXFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ADXFilterPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ADXFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ADXFilter2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ATRFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ATRFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Some filters, such as the bar-time, day and high-activity ones, contribute only
                // a TimeFrame dropdown here. Their on/off switches come from ddNames at the end.
                opd = new ObjEADropDown("BarTimeFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerBandFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerBandFilterPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerBandFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerBandFilter2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ACFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ACFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIFilterPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIFilter2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                // Only the timeframe of the day filter is a dropdown. The per-weekday switches
                // DayFilterSunday through DayFilterFriday are added to ddNames and become
                // true/false dropdowns in the final loop.
                opd = new ObjEADropDown("DayFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HighActivityFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilterSlowMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilterSlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilterFastMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilterFastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilter2SlowMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilter2SlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilter2FastMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAFilter2FastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Codes start at "1", so "0" is not among the choices: LOW is "1", MEDIUM "2" and
                // HIGH "3". A setting holding "0" matches none of them.
                opd = new ObjEADropDown("NewsFilterLevel");
                opd.values.Add(new ObjEADropDownValue("LOW", "1"));
                opd.values.Add(new ObjEADropDownValue("MEDIUM", "2"));
                opd.values.Add(new ObjEADropDownValue("HIGH", "3"));
                ret.Add(opd);

                // The four ids PeakFilterTimeFrame, PeakFilterTimeFrame2, PeakFilter2TimeFrame and
                // PeakFilter2TimeFrame2 differ only in where "2" appears. GetDropDown's exact
                // comparison keeps them apart, so each must be requested by its exact spelling.
                opd = new ObjEADropDown("PeakFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PeakFilterTimeFrame2");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PeakFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PeakFilter2TimeFrame2");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RangeFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RangeFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIFilterPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIFilter2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationFilterPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // The standard-deviation filter is one of the few filters with a price setting and
                // an averaging mode, assigned priceModes1 and maModes. Its "2" variant below
                // mirrors the same three dropdowns.
                opd = new ObjEADropDown("StandardDeviationFilterMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationFilter2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationFilter2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilterMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilterPrice");
                opd.values = priceModes2;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilter2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochFilter2Price");
                opd.values = priceModes2;
                ret.Add(opd);

                opd = new ObjEADropDown("VolatilityFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("VolatilityFilter2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ZigZagFilterTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Each of the three numbered indicator slots gets only a TimeFrame dropdown here.
                // Their switches, from Indicator1Enable to Indicator3AllowTickEntry, are listed by
                // name in ddNames.
                opd = new ObjEADropDown("Indicator1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("Indicator2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("Indicator3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AroonEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // From here the entry settings follow a pattern: a TimeFrame dropdown, optional
                // Price or averaging dropdowns, a Type list, and the same again for the "2"
                // variant. The Type lists of a pair, such as AroonEntryType and AroonEntry2Type,
                // are separate lists with identical contents rather than one shared list, so a
                // change to one must be repeated in the other.
                opd = new ObjEADropDown("AroonEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("AroonEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AroonEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("ATREntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Four choices coded "0" to "3". ATREntry2Type below is a separate copy with the
                // same labels and codes.
                opd = new ObjEADropDown("ATREntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD GREATER", "0"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD LESS", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("ATREntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ATREntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD GREATER", "0"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD LESS", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("AutoTrendlinesEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AutoTrendlinesEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AOEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The only choice is CROSS with code "1", and there is no entry at "0". A setting
                // holding "0" therefore matches no choice of this dropdown. AOEntry2Type repeats
                // the same single entry.
                opd = new ObjEADropDown("AOEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("AOEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("AOEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("BBMACDEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BBMACDEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // CROSS OUT is "1", CROSS IN "2" and THRESHOLD "3". CCIEntryType below codes CROSS
                // IN as "2" but CROSS OUT as "3", and WilliamsREntryType codes CROSS IN as "1".
                // The same label means a different code in each dropdown, so a value must always
                // be resolved through the dropdown it belongs to.
                opd = new ObjEADropDown("BollingerEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BollingerEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("BrainTrendStopEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BrainTrendStopEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // The bulls-and-bears entry has two price settings and one averaging setting per
                // variant. Its averaging choice uses the id suffix MAType, but it is still
                // assigned maModes like the MAMode settings.
                opd = new ObjEADropDown("BullsBearsEntryMAType");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntryMAPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntry2MAType");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("BullsBearsEntry2MAPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // The daily support/resistance entry has a TimeFrame dropdown but no "2" variant
                // here, unlike most entries around it.
                opd = new ObjEADropDown("DailySupportResistanceEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("DarthvaderYodaMoutekiEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("DarthvaderYodaMoutekiEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TopBottomEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The candle-type entries have only a TimeFrame dropdown each. The individual
                // candle patterns, from Doji to BullishHaramiCross, are switches in ddNames.
                opd = new ObjEADropDown("CandleTypeEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CandleTypeEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Five choices coded "1" to "5" with nothing at "0", and list order matches code
                // order. CCIEntry2Type below is an independent copy of the same five entries.
                opd = new ObjEADropDown("CCIEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS ZERO", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "3"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "4"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "5"));
                ret.Add(opd);

                opd = new ObjEADropDown("CCIEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CCIEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS ZERO", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "3"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "4"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "5"));
                ret.Add(opd);

                opd = new ObjEADropDown("CCIEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntrySlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntryFastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Seven choices coded "0" to "6". CROSS is "1" here but "4" in MAEntryType, and
                // SEPARATION is "2" here versus "5" there. Copying a stored value between these
                // settings would change its meaning.
                opd = new ObjEADropDown("CRWMAEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "1"));
                opd.values.Add(new ObjEADropDownValue("SEPARATION", "2"));
                opd.values.Add(new ObjEADropDownValue("PRICE SEPARATION", "3"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION FAST", "4"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION CHANGE FAST", "5"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION BOTH", "6"));
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntry2SlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("CRWMAEntry2FastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // The second CRWMA entry repeats all seven choices and codes as a separate list.
                // An edit to the first list must be mirrored here by hand to keep the pair
                // identical.
                opd = new ObjEADropDown("CRWMAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "1"));
                opd.values.Add(new ObjEADropDownValue("SEPARATION", "2"));
                opd.values.Add(new ObjEADropDownValue("PRICE SEPARATION", "3"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION FAST", "4"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION CHANGE FAST", "5"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION BOTH", "6"));
                ret.Add(opd);

                opd = new ObjEADropDown("DollyEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("DSSEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // DIRECTION "0" and CHANGE "1". This two-choice pattern is used by many entry Type
                // lists below, among them HMA, PerfectTrend, RVI, SuperTrend, TrendScalp, Trix and
                // VPMO, each as its own list.
                opd = new ObjEADropDown("DSSEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("DSSEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("DSSEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("EngulfingEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("EngulfingEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntryMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Same labels and codes as BollingerEntryType: CROSS OUT "1", CROSS IN "2",
                // THRESHOLD "3". The TEMA and TMA Type lists below use this same coding as well.
                opd = new ObjEADropDown("EnvelopeEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntry2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeReverseEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("EnvelopeReverseEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("FibZonesEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Five line styles coded "0" to "4" in list order. FibZonesEntry2FibStyle repeats
                // them as its own list, and the Fib zone line and channel display options are
                // switches in ddNames.
                opd = new ObjEADropDown("FibZonesEntryFibStyle");
                opd.values.Add(new ObjEADropDownValue("SOLID", "0"));
                opd.values.Add(new ObjEADropDownValue("DASH", "1"));
                opd.values.Add(new ObjEADropDownValue("DOT", "2"));
                opd.values.Add(new ObjEADropDownValue("DASH DOT", "3"));
                opd.values.Add(new ObjEADropDownValue("DASH DOT DOT", "4"));
                ret.Add(opd);

                opd = new ObjEADropDown("FibZonesEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("FibZonesEntry2FibStyle");
                opd.values.Add(new ObjEADropDownValue("SOLID", "0"));
                opd.values.Add(new ObjEADropDownValue("DASH", "1"));
                opd.values.Add(new ObjEADropDownValue("DOT", "2"));
                opd.values.Add(new ObjEADropDownValue("DASH DOT", "3"));
                opd.values.Add(new ObjEADropDownValue("DASH DOT DOT", "4"));
                ret.Add(opd);

                opd = new ObjEADropDown("FlagPennantEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("FlagPennantEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("FractalEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("FractalEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("GanngridEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The id ends in PriceMode rather than Price, but the setting is still assigned
                // priceModes1. Because ids are matched exactly, the suffix must be kept as written
                // wherever the setting is requested.
                opd = new ObjEADropDown("GanngridEntryPriceMode");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("GanngridEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("GanngridEntry2PriceMode");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("GapEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The Heiken Ashi entry pairs its timeframe with a smoothing averaging mode from
                // maModes. Whether smoothing is on at all is the separate HeikenAshiEntrySmoothed
                // switch in ddNames.
                opd = new ObjEADropDown("HeikenAshiEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HeikenAshiEntrySmoothedMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("HeikenAshiEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HeikenAshiEntry2SmoothedMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("HighLowEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // A second timeframe setting for the same entry. Its id extends
                // HighLowEntryTimeFrame, but matching is by whole string rather than by prefix, so
                // the two ids never collide in GetDropDown.
                opd = new ObjEADropDown("HighLowEntryTimeFrameEntry");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntryMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntry2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("HMAEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("IRegressionEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("IRegressionEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("InterdayChannelBreakoutEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("LastBarEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("LastBarEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MACDEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Four choices coded "0" to "3": CROSSOVER, CROSSOVER THRESHOLD, CROSS and ZERO
                // POSITION. MACDEntry2Type below is a separate copy.
                opd = new ObjEADropDown("MACDEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSSOVER", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSSOVER THRESHOLD", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "2"));
                opd.values.Add(new ObjEADropDownValue("ZERO POSITION", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MACDEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MACDEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MACDEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSSOVER", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSSOVER THRESHOLD", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "2"));
                opd.values.Add(new ObjEADropDownValue("ZERO POSITION", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MACDEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MomentumEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // THRESHOLD "0", HOOK "1", CROSS OUT "2" and CROSS IN "3". The same four labels
                // and codes are used by the MFI, RSI, self-adjusting RSI and standard-deviation
                // Type lists, each built as its own list.
                opd = new ObjEADropDown("MomentumEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MomentumEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MomentumEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MFIEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MFIEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MFIEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MFIEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntrySlowMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntrySlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntryFastMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntryFastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Codes run from "3" to "6", so the first choice, THRESHOLD, is "3" and a setting
                // holding "0" to "2" matches nothing. MAEntry2Type below repeats this offset
                // coding.
                opd = new ObjEADropDown("MAEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "4"));
                opd.values.Add(new ObjEADropDownValue("SEPARATION", "5"));
                opd.values.Add(new ObjEADropDownValue("PRICE SEPARATION", "6"));
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2SlowMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2SlowPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2FastMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2FastPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("MAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "4"));
                opd.values.Add(new ObjEADropDownValue("SEPARATION", "5"));
                opd.values.Add(new ObjEADropDownValue("PRICE SEPARATION", "6"));
                ret.Add(opd);

                opd = new ObjEADropDown("MultiTimeFameSREntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("MultiTimeFameSREntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("OrderBlocksEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // THRESHOLD "0" and CROSS "1". The separate OBLineType dropdown that follows
                // chooses between BODY "0" and WICK "1" and has no "2" variant.
                opd = new ObjEADropDown("OrderBlocksEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("OrderBlocksEntryOBLineType");
                opd.values.Add(new ObjEADropDownValue("BODY", "0"));
                opd.values.Add(new ObjEADropDownValue("WICK", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("PatternRecognitionEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PatternRecognitionEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PerfectTrendEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PerfectTrendEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("PerfectTrendEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("PerfectTrendEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("PSAREntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("RSIEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("RVIEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RVIEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("RVIEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("RVIEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // DIRECTION and CHANGE keep the "0" and "1" codes of the two-choice Type lists,
                // with CROSS IN "2" and CROSS OUT "3" added. ScalpingEntryHigherTimeFrame below is
                // a second timeframe setting for the same entry, also assigned timeframes.
                opd = new ObjEADropDown("ScalpingEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntryHigherTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntryMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntry2HigherTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ScalpingEntry2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("SelfAdjustingRSIEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SelfAdjustingRSIEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("SelfAdjustingRSIEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SelfAdjustingRSIEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("SinLeverageEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // DIRECTION "0" and BREAKOUT "1". BREAKOUT takes the code that CHANGE holds in
                // other two-choice lists, so codes are not interchangeable across these dropdowns.
                opd = new ObjEADropDown("SinLeverageEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("BREAKOUT", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("SinLeverageEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SinLeverageEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("BREAKOUT", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntryMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("StandardDeviationEntry2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntryMAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntryPrice");
                opd.values = priceModes2;
                ret.Add(opd);

                // Five choices coded "0" to "4", including two signal-line variants, SIGNAL
                // THRESHOLD "2" and SIGNAL HOOK "3". The stochastic entry's price setting just
                // above uses priceModes2.
                opd = new ObjEADropDown("StochEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("SIGNAL THRESHOLD", "2"));
                opd.values.Add(new ObjEADropDownValue("SIGNAL HOOK", "3"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "4"));
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntry2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntry2Price");
                opd.values = priceModes2;
                ret.Add(opd);

                opd = new ObjEADropDown("StochEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("HOOK", "1"));
                opd.values.Add(new ObjEADropDownValue("SIGNAL THRESHOLD", "2"));
                opd.values.Add(new ObjEADropDownValue("SIGNAL HOOK", "3"));
                opd.values.Add(new ObjEADropDownValue("CROSS", "4"));
                ret.Add(opd);

                // Codes "1" and "2", with nothing at "0". The straddle has no "2" variant, and its
                // timeframe setting is StraddleATRTimeFrame rather than an id ending in
                // EntryTimeFrame.
                opd = new ObjEADropDown("StraddleEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "1"));
                opd.values.Add(new ObjEADropDownValue("CONSTANT", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("StraddleATRTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SuperTrendEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SuperTrendEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("SuperTrendEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("SuperTrendEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("TEMAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TEMAEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("TEMAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TEMAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("TimedEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Three choices coded "1" to "3", from ALLOW to BREAKOUT OPEN CLOSE. The related
                // switch TimedEntryBreakoutAddSpreadToBuy is added to ddNames much later.
                opd = new ObjEADropDown("TimedEntryType");
                opd.values.Add(new ObjEADropDownValue("ALLOW", "1"));
                opd.values.Add(new ObjEADropDownValue("BREAKOUT", "2"));
                opd.values.Add(new ObjEADropDownValue("BREAKOUT OPEN CLOSE", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("TMAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TMAEntryType");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("TMAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TMAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("TrendBeginnerEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendBeginnerEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThirdEyeEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThirdEyeEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TodaysTrendEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendHistoryEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendHistoryEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendScalpEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendScalpEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("TrendScalpEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrendScalpEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("TrixEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrixEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("TrixEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("TrixEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("VPMOEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("VPMOEntryType");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("VPMOEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("VPMOEntry2Type");
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("CHANGE", "1"));
                ret.Add(opd);

                opd = new ObjEADropDown("VWAPBandsEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // THRESHOLD "0", CROSS OUT "1" and CROSS IN "2". This is the same order as the
                // Bollinger list but shifted down by one, so equal labels carry different codes.
                opd = new ObjEADropDown("VWAPBandsEntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("VWAPBandsEntryPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("VWAPBandsEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("VWAPBandsEntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("VWAPBandsEntry2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("WilliamsREntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // THRESHOLD "0", CROSS IN "1" and CROSS OUT "2". CROSS IN comes before CROSS OUT
                // here, the reverse of the VWAP bands list above.
                opd = new ObjEADropDown("WilliamsREntryType");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("WilliamsREntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("WilliamsREntry2Type");
                opd.values.Add(new ObjEADropDownValue("THRESHOLD", "0"));
                opd.values.Add(new ObjEADropDownValue("CROSS IN", "1"));
                opd.values.Add(new ObjEADropDownValue("CROSS OUT", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Three training modes coded "1" to "3". The periodic-period dropdown after it
                // offers DAILY "1" and WEEKLY "2"; whether periodic training runs at all is a
                // switch in ddNames.
                opd = new ObjEADropDown("NeuralNetworkEntryTrainingType");
                opd.values.Add(new ObjEADropDownValue("TARGET LOSS", "1"));
                opd.values.Add(new ObjEADropDownValue("PREDICTION", "2"));
                opd.values.Add(new ObjEADropDownValue("PREDICTION VAL", "3"));
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryTrainingPeriodicPeriod");
                opd.values.Add(new ObjEADropDownValue("DAILY", "1"));
                opd.values.Add(new ObjEADropDownValue("WEEKLY", "2"));
                ret.Add(opd);

                // The neural-network inputs come in numbered sets of three per indicator. Each
                // input gets a TimeFrame dropdown, and price or averaging dropdowns where the
                // input has them. The matching on/off switches, such as
                // NeuralNetworkEntryInputRSI1, are added to ddNames later.
                opd = new ObjEADropDown("NeuralNetworkEntryInputBarInfo1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputBarInfo2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputBarInfo3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI1Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputRSI3Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA1MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA1Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA2MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA3MAMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMA3Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI1Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputCCI3Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputATR1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputATR2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputATR3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputTEMA1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputTEMA2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputTEMA3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD1TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD1Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD2Price");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD3TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("NeuralNetworkEntryInputMACD3Price");
                opd.values = priceModes1;
                ret.Add(opd);


                // Names collected here get no dropdown until the loop at the end, where each
                // becomes a true/false dropdown built from boolVals. Because that loop runs last,
                // all these dropdowns land after every explicitly built one in ret, wherever their
                // Add call sits in this method.
                List<string> ddNames = new List<string>();
                ddNames.Add("AllowNewTrades");
                ddNames.Add("MoneyManagement");
                ddNames.Add("DrawInterface");
                ddNames.Add("DrawIndicators");
                ddNames.Add("DrawCloseAll");
                ddNames.Add("HighSpreadEntry");
                ddNames.Add("SpreadProtection");
                ddNames.Add("StopTradingDayAfterLoss");
                ddNames.Add("LimitedTradeTimes");
                ddNames.Add("TickEntry");
                ddNames.Add("EntryClosePreviousPosition");
                ddNames.Add("LimitAccountTrading");
                ddNames.Add("LimitSingleSignals");
                ddNames.Add("LimitFIFO");
                ddNames.Add("TakeProfitATR");
                ddNames.Add("StopLossATR");
                ddNames.Add("MarketPendingEntry");
                ddNames.Add("MarketPendingEntryStopOrderTrailing");
                ddNames.Add("ManualEntry");
                ddNames.Add("TradeCopyingServer");
                ddNames.Add("TradeCopyingClient");
                ddNames.Add("TradeCopyingClientUseEAOrderSettings");
                ddNames.Add("TradeCopyingClientCopyOpen");
                ddNames.Add("TradeCopyingClientCopyClose");
                ddNames.Add("TickExit");
                ddNames.Add("ExitAppliesToPending");
                ddNames.Add("Martingale");
                ddNames.Add("Hedging");
                ddNames.Add("HedgingExitRSI");
                ddNames.Add("AdaptiveTrailingExit");
                ddNames.Add("AdaptiveTrailingInvisibleStops");
                ddNames.Add("AggressiveTrailingExit");
                ddNames.Add("AggressiveTrailingInvisibleStops");
                ddNames.Add("ATRTimedExit");
                ddNames.Add("ATRTimedExitAlert");
                ddNames.Add("ATRTimedExitSmoothed");
                ddNames.Add("Averaging");
                ddNames.Add("AveragingMultiGrid");
                ddNames.Add("AveragingSingleSignals");
                ddNames.Add("AveragingTimeBased");
                ddNames.Add("AveragingTakeProfitValueBased");
                ddNames.Add("AveragingStepATR");
                ddNames.Add("AveragingRoundUp");
                ddNames.Add("AveragingAdaptiveSize");
                ddNames.Add("AveragingAdaptiveSizeExitAll");
                ddNames.Add("AveragingBreakEven");
                ddNames.Add("AveragingRetraceExit");
                ddNames.Add("AveragingRSIHook");
                ddNames.Add("BollingerATRTPExit");
                ddNames.Add("BollingerExit");
                ddNames.Add("BollingerExitUseBBEntryPeriod");
                ddNames.Add("BreakEven");
                ddNames.Add("BreakEvenStartATR");
                ddNames.Add("CCIExit");
                ddNames.Add("CRWMAExit");
                ddNames.Add("FractalExit");
                ddNames.Add("MAExit");
                ddNames.Add("MoneyTrailing");
                ddNames.Add("MoneyTrailingFirstPosition");
                ddNames.Add("MoneyTrailingSmoothGradient");
                ddNames.Add("MoneyTrailingUseStopLoss");
                ddNames.Add("PartialExit");
                ddNames.Add("RSIExit");
                ddNames.Add("StochExit");
                ddNames.Add("TimedExit");
                ddNames.Add("TimeLimitExit");
                ddNames.Add("TimeLimitExitExitAll");
                ddNames.Add("TrailingStop");
                ddNames.Add("TrailingStopInvisible");
                ddNames.Add("TrailingStopUseSLATR");
                ddNames.Add("TrailingStopATR");
                ddNames.Add("TrailingTakeProfit");
                ddNames.Add("TrailingTakeProfitInvisible");
                ddNames.Add("TrailingTakeProfitUseTPATR");
                ddNames.Add("TrailingStopPSar");
                ddNames.Add("ADRFilter");
                ddNames.Add("ADXFilter");
                ddNames.Add("ADXFilterReversion");
                ddNames.Add("ADXFilter2");
                ddNames.Add("ADXFilter2Reversion");
                ddNames.Add("ATRFilter");
                ddNames.Add("ATRFilterReversion");
                ddNames.Add("ATRFilter2");
                ddNames.Add("ATRFilter2Reversion");
                ddNames.Add("BarTimeFilter");
                ddNames.Add("BollingerBandFilter");
                ddNames.Add("BollingerBandFilterReversion");
                ddNames.Add("BollingerBandFilter2");
                ddNames.Add("BollingerBandFilter2Reversion");
                ddNames.Add("ACFilter");
                ddNames.Add("ACFilterReversion");
                ddNames.Add("ACFilter2");
                ddNames.Add("ACFilter2Reversion");
                ddNames.Add("CCIFilter");
                ddNames.Add("CCIFilterReversion");
                ddNames.Add("CCIFilter2");
                ddNames.Add("CCIFilter2Reversion");
                ddNames.Add("DayFilter");
                ddNames.Add("DayFilterSunday");
                ddNames.Add("DayFilterMonday");
                ddNames.Add("DayFilterTuesday");
                ddNames.Add("DayFilterWednesday");
                ddNames.Add("DayFilterThursday");
                ddNames.Add("DayFilterFriday");
                ddNames.Add("HighActivityFilter");
                ddNames.Add("HighActivityFilterReversion");
                ddNames.Add("MAFilter");
                ddNames.Add("MAFilterReversion");
                ddNames.Add("MAFilter2");
                ddNames.Add("MAFilter2Reversion");
                ddNames.Add("NewsFilter");
                ddNames.Add("PeakFilter");
                ddNames.Add("PeakFilterReversion");
                ddNames.Add("PeakFilter2");
                ddNames.Add("PeakFilter2Reversion");
                ddNames.Add("RangeFilter");
                ddNames.Add("RangeFilterReversion");
                ddNames.Add("RangeFilter2");
                ddNames.Add("RangeFilter2Reversion");
                ddNames.Add("RSIFilter");
                ddNames.Add("RSIFilterReversion");
                ddNames.Add("RSIFilter2");
                ddNames.Add("RSIFilter2Reversion");
                ddNames.Add("StandardDeviationFilter");
                ddNames.Add("StandardDeviationFilterReversion");
                ddNames.Add("StandardDeviationFilter2");
                ddNames.Add("StandardDeviationFilter2Reversion");
                ddNames.Add("StochFilter");
                ddNames.Add("StochFilterReversion");
                ddNames.Add("StochFilter2");
                ddNames.Add("StochFilter2Reversion");
                ddNames.Add("VolatilityFilter");
                ddNames.Add("VolatilityFilterReversion");
                ddNames.Add("VolatilityFilter2");
                ddNames.Add("VolatilityFilter2Reversion");
                ddNames.Add("ZigZagFilter");
                ddNames.Add("ZigZagFilterReversion");
                // Each numbered indicator slot contributes five switches that differ only in the
                // digit. The slot's timeframe dropdown was built earlier with the explicit ones.
                ddNames.Add("Indicator1Enable");
                ddNames.Add("Indicator1MustMatch");
                ddNames.Add("Indicator1MultiGrid");
                ddNames.Add("Indicator1MustMatchGrid");
                ddNames.Add("Indicator1AllowTickEntry");
                ddNames.Add("Indicator2Enable");
                ddNames.Add("Indicator2MustMatch");
                ddNames.Add("Indicator2MultiGrid");
                ddNames.Add("Indicator2MustMatchGrid");
                ddNames.Add("Indicator2AllowTickEntry");
                ddNames.Add("Indicator3Enable");
                ddNames.Add("Indicator3MustMatch");
                ddNames.Add("Indicator3MultiGrid");
                ddNames.Add("Indicator3MustMatchGrid");
                ddNames.Add("Indicator3AllowTickEntry");
                // Most entries contribute the switches X, XMustMatch, XMultiGrid and
                // XMustMatchGrid, and some add extras such as Reversion. The "2" variant repeats
                // the set with "2" after "Entry".
                ddNames.Add("AroonEntry");
                ddNames.Add("AroonEntryMustMatch");
                ddNames.Add("AroonEntryMultiGrid");
                ddNames.Add("AroonEntryMustMatchGrid");
                ddNames.Add("AroonEntry2");
                ddNames.Add("AroonEntry2MustMatch");
                ddNames.Add("AroonEntry2MultiGrid");
                ddNames.Add("AroonEntry2MustMatchGrid");
                ddNames.Add("ATREntry");
                ddNames.Add("ATREntryMustMatch");
                ddNames.Add("ATREntryMultiGrid");
                ddNames.Add("ATREntryMustMatchGrid");
                ddNames.Add("ATREntry2");
                ddNames.Add("ATREntry2MustMatch");
                ddNames.Add("ATREntry2MultiGrid");
                ddNames.Add("ATREntry2MustMatchGrid");
                ddNames.Add("AutoTrendlinesEntry");
                ddNames.Add("AutoTrendlinesEntryMustMatch");
                ddNames.Add("AutoTrendlinesEntryMultiGrid");
                ddNames.Add("AutoTrendlinesEntryMustMatchGrid");
                ddNames.Add("AutoTrendlinesEntry2");
                ddNames.Add("AutoTrendlinesEntry2MustMatch");
                ddNames.Add("AutoTrendlinesEntry2MultiGrid");
                ddNames.Add("AutoTrendlinesEntry2MustMatchGrid");
                ddNames.Add("AOEntry");
                ddNames.Add("AOEntryMustMatch");
                ddNames.Add("AOEntryMultiGrid");
                ddNames.Add("AOEntryMustMatchGrid");
                ddNames.Add("AOEntryReversion");
                ddNames.Add("AOEntry2");
                ddNames.Add("AOEntry2MustMatch");
                ddNames.Add("AOEntry2MultiGrid");
                ddNames.Add("AOEntry2MustMatchGrid");
                ddNames.Add("AOEntry2Reversion");
                ddNames.Add("BBMACDEntry");
                ddNames.Add("BBMACDEntryMustMatch");
                ddNames.Add("BBMACDEntryMultiGrid");
                ddNames.Add("BBMACDEntryMustMatchGrid");
                ddNames.Add("BBMACDEntry2");
                ddNames.Add("BBMACDEntry2MustMatch");
                ddNames.Add("BBMACDEntry2MultiGrid");
                ddNames.Add("BBMACDEntry2MustMatchGrid");
                ddNames.Add("BollingerEntry");
                ddNames.Add("BollingerEntryMustMatch");
                ddNames.Add("BollingerEntryMultiGrid");
                ddNames.Add("BollingerEntryMustMatchGrid");
                ddNames.Add("BollingerEntryReversion");
                ddNames.Add("BollingerEntry2");
                ddNames.Add("BollingerEntry2MustMatch");
                ddNames.Add("BollingerEntry2MultiGrid");
                ddNames.Add("BollingerEntry2MustMatchGrid");
                ddNames.Add("BollingerEntry2Reversion");
                ddNames.Add("BrainTrendStopEntry");
                ddNames.Add("BrainTrendStopEntryMustMatch");
                ddNames.Add("BrainTrendStopEntryMultiGrid");
                ddNames.Add("BrainTrendStopEntryMustMatchGrid");
                ddNames.Add("BrainTrendStopEntryEnableAlerts");
                ddNames.Add("BrainTrendStopEntry2");
                ddNames.Add("BrainTrendStopEntry2MustMatch");
                ddNames.Add("BrainTrendStopEntry2MultiGrid");
                ddNames.Add("BrainTrendStopEntry2MustMatchGrid");
                ddNames.Add("BrainTrendStopEntry2EnableAlerts");
                ddNames.Add("BullsBearsEntry");
                ddNames.Add("BullsBearsEntryMustMatch");
                ddNames.Add("BullsBearsEntryMultiGrid");
                ddNames.Add("BullsBearsEntryMustMatchGrid");
                ddNames.Add("BullsBearsEntryReversion");
                ddNames.Add("BullsBearsEntry2");
                ddNames.Add("BullsBearsEntry2MustMatch");
                ddNames.Add("BullsBearsEntry2MultiGrid");
                ddNames.Add("BullsBearsEntry2MustMatchGrid");
                ddNames.Add("BullsBearsEntry2Reversion");
                ddNames.Add("DailySupportResistanceEntry");
                ddNames.Add("DailySupportResistanceEntryMustMatch");
                ddNames.Add("DailySupportResistanceEntryMultiGrid");
                ddNames.Add("DailySupportResistanceEntryMustMatchGrid");
                ddNames.Add("DarthvaderYodaMoutekiEntry");
                ddNames.Add("DarthvaderYodaMoutekiEntryMustMatch");
                ddNames.Add("DarthvaderYodaMoutekiEntryMultiGrid");
                ddNames.Add("DarthvaderYodaMoutekiEntryMustMatchGrid");
                ddNames.Add("DarthvaderYodaMoutekiEntry2");
                ddNames.Add("DarthvaderYodaMoutekiEntry2MustMatch");
                ddNames.Add("DarthvaderYodaMoutekiEntry2MultiGrid");
                ddNames.Add("DarthvaderYodaMoutekiEntry2MustMatchGrid");
                ddNames.Add("TopBottomEntry");
                ddNames.Add("TopBottomEntryMustMatch");
                ddNames.Add("TopBottomEntryMultiGrid");
                ddNames.Add("TopBottomEntryMustMatchGrid");
                ddNames.Add("CandleTypeEntry");
                ddNames.Add("CandleTypeEntryMustMatch");
                ddNames.Add("CandleTypeEntryMultiGrid");
                ddNames.Add("CandleTypeEntryMustMatchGrid");
                // Each candle pattern is a separate switch, so a user may enable any combination.
                // The list for CandleTypeEntry2 below repeats the same eleven patterns under its
                // own ids.
                ddNames.Add("CandleTypeEntryDoji");
                ddNames.Add("CandleTypeEntryHammer");
                ddNames.Add("CandleTypeEntryShootingStar");
                ddNames.Add("CandleTypeEntryDarkCloud");
                ddNames.Add("CandleTypeEntryPiercingLine");
                ddNames.Add("CandleTypeEntryBearishEngulfing");
                ddNames.Add("CandleTypeEntryBullishEngulfing");
                ddNames.Add("CandleTypeEntryBearishHarami");
                ddNames.Add("CandleTypeEntryBullishHarami");
                ddNames.Add("CandleTypeEntryBearishHaramiCross");
                ddNames.Add("CandleTypeEntryBullishHaramiCross");
                ddNames.Add("CandleTypeEntry2");
                ddNames.Add("CandleTypeEntry2MustMatch");
                ddNames.Add("CandleTypeEntry2MultiGrid");
                ddNames.Add("CandleTypeEntry2MustMatchGrid");
                ddNames.Add("CandleTypeEntry2Doji");
                ddNames.Add("CandleTypeEntry2Hammer");
                ddNames.Add("CandleTypeEntry2ShootingStar");
                ddNames.Add("CandleTypeEntry2DarkCloud");
                ddNames.Add("CandleTypeEntry2PiercingLine");
                ddNames.Add("CandleTypeEntry2BearishEngulfing");
                ddNames.Add("CandleTypeEntry2BullishEngulfing");
                ddNames.Add("CandleTypeEntry2BearishHarami");
                ddNames.Add("CandleTypeEntry2BullishHarami");
                ddNames.Add("CandleTypeEntry2BearishHaramiCross");
                ddNames.Add("CandleTypeEntry2BullishHaramiCross");
                ddNames.Add("CCIEntry");
                ddNames.Add("CCIEntryMustMatch");
                ddNames.Add("CCIEntryMultiGrid");
                ddNames.Add("CCIEntryMustMatchGrid");
                ddNames.Add("CCIEntryReversion");
                ddNames.Add("CCIEntry2");
                ddNames.Add("CCIEntry2MustMatch");
                ddNames.Add("CCIEntry2MultiGrid");
                ddNames.Add("CCIEntry2MustMatchGrid");
                ddNames.Add("CCIEntry2Reversion");
                ddNames.Add("CRWMAEntry");
                ddNames.Add("CRWMAEntryMustMatch");
                ddNames.Add("CRWMAEntryMultiGrid");
                ddNames.Add("CRWMAEntryMustMatchGrid");
                ddNames.Add("CRWMAEntrySlowSmoothed");
                ddNames.Add("CRWMAEntryFastSmoothed");
                ddNames.Add("CRWMAEntryReversion");
                ddNames.Add("CRWMAEntry2");
                ddNames.Add("CRWMAEntry2MustMatch");
                ddNames.Add("CRWMAEntry2MultiGrid");
                ddNames.Add("CRWMAEntry2MustMatchGrid");
                ddNames.Add("CRWMAEntry2SlowSmoothed");
                ddNames.Add("CRWMAEntry2FastSmoothed");
                ddNames.Add("CRWMAEntry2Reversion");
                ddNames.Add("DollyEntry");
                ddNames.Add("DollyEntryMustMatch");
                ddNames.Add("DollyEntryMultiGrid");
                ddNames.Add("DollyEntryMustMatchGrid");
                ddNames.Add("DSSEntry");
                ddNames.Add("DSSEntryMustMatch");
                ddNames.Add("DSSEntryMultiGrid");
                ddNames.Add("DSSEntryMustMatchGrid");
                ddNames.Add("DSSEntryReverse");
                ddNames.Add("DSSEntry2");
                ddNames.Add("DSSEntry2MustMatch");
                ddNames.Add("DSSEntry2MultiGrid");
                ddNames.Add("DSSEntry2MustMatchGrid");
                ddNames.Add("DSSEntry2Reverse");
                ddNames.Add("EngulfingEntry");
                ddNames.Add("EngulfingEntryMustMatch");
                ddNames.Add("EngulfingEntryMultiGrid");
                ddNames.Add("EngulfingEntryMustMatchGrid");
                ddNames.Add("EngulfingEntry2");
                ddNames.Add("EngulfingEntry2MustMatch");
                ddNames.Add("EngulfingEntry2MultiGrid");
                ddNames.Add("EngulfingEntry2MustMatchGrid");
                ddNames.Add("EnvelopeEntry");
                ddNames.Add("EnvelopeEntryMustMatch");
                ddNames.Add("EnvelopeEntryMultiGrid");
                ddNames.Add("EnvelopeEntryMustMatchGrid");
                ddNames.Add("EnvelopeEntryReversion");
                ddNames.Add("EnvelopeEntry2");
                ddNames.Add("EnvelopeEntry2MustMatch");
                ddNames.Add("EnvelopeEntry2MultiGrid");
                ddNames.Add("EnvelopeEntry2MustMatchGrid");
                ddNames.Add("EnvelopeEntry2Reversion");
                ddNames.Add("EnvelopeReverseEntry");
                ddNames.Add("EnvelopeReverseEntryMustMatch");
                ddNames.Add("EnvelopeReverseEntryMultiGrid");
                ddNames.Add("EnvelopeReverseEntryMustMatchGrid");
                ddNames.Add("EnvelopeReverseEntry2");
                ddNames.Add("EnvelopeReverseEntry2MustMatch");
                ddNames.Add("EnvelopeReverseEntry2MultiGrid");
                ddNames.Add("EnvelopeReverseEntry2MustMatchGrid");
                ddNames.Add("FibZonesEntry");
                ddNames.Add("FibZonesEntryMustMatch");
                ddNames.Add("FibZonesEntryMultiGrid");
                ddNames.Add("FibZonesEntryMustMatchGrid");
                ddNames.Add("FibZonesEntryShowStartLine");
                ddNames.Add("FibZonesEntryShowEndLine");
                ddNames.Add("FibZonesEntryShowChannel");
                ddNames.Add("FibZonesEntryReversion");
                ddNames.Add("FibZonesEntry2");
                ddNames.Add("FibZonesEntry2MustMatch");
                ddNames.Add("FibZonesEntry2MultiGrid");
                ddNames.Add("FibZonesEntry2MustMatchGrid");
                ddNames.Add("FibZonesEntry2ShowStartLine");
                ddNames.Add("FibZonesEntry2ShowEndLine");
                ddNames.Add("FibZonesEntry2ShowChannel");
                ddNames.Add("FibZonesEntry2Reversion");
                ddNames.Add("FlagPennantEntry");
                ddNames.Add("FlagPennantEntryMustMatch");
                ddNames.Add("FlagPennantEntryMultiGrid");
                ddNames.Add("FlagPennantEntryMustMatchGrid");
                ddNames.Add("FlagPennantEntry2");
                ddNames.Add("FlagPennantEntry2MustMatch");
                ddNames.Add("FlagPennantEntry2MultiGrid");
                ddNames.Add("FlagPennantEntry2MustMatchGrid");
                ddNames.Add("FractalEntry");
                ddNames.Add("FractalEntryMustMatch");
                ddNames.Add("FractalEntryMultiGrid");
                ddNames.Add("FractalEntryMustMatchGrid");
                ddNames.Add("FractalEntryReversion");
                ddNames.Add("FractalEntry2");
                ddNames.Add("FractalEntry2MustMatch");
                ddNames.Add("FractalEntry2MultiGrid");
                ddNames.Add("FractalEntry2MustMatchGrid");
                ddNames.Add("FractalEntry2Reversion");
                ddNames.Add("GanngridEntry");
                ddNames.Add("GanngridEntryMustMatch");
                ddNames.Add("GanngridEntryMultiGrid");
                ddNames.Add("GanngridEntryMustMatchGrid");
                ddNames.Add("GanngridEntryUpdateSL");
                ddNames.Add("GanngridEntryUseBeginDate");
                ddNames.Add("GanngridEntryShowGridMatrix");
                ddNames.Add("GanngridEntryShowGannGrid");
                ddNames.Add("GanngridEntryDrawAllGrids");
                ddNames.Add("GanngridEntryDrawAdditionalGrids");
                ddNames.Add("GanngridEntry2");
                ddNames.Add("GanngridEntry2MustMatch");
                ddNames.Add("GanngridEntry2MultiGrid");
                ddNames.Add("GanngridEntry2MustMatchGrid");
                ddNames.Add("GanngridEntry2UpdateSL");
                ddNames.Add("GanngridEntry2UseBeginDate");
                ddNames.Add("GanngridEntry2ShowGridMatrix");
                ddNames.Add("GanngridEntry2ShowGannGrid");
                ddNames.Add("GanngridEntry2DrawAllGrids");
                ddNames.Add("GanngridEntry2DrawAdditionalGrids");
                ddNames.Add("GapEntry");
                ddNames.Add("GapEntryMustMatch");
                ddNames.Add("GapEntryMultiGrid");
                ddNames.Add("GapEntryMustMatchGrid");
                ddNames.Add("GapEntryReversion");
                ddNames.Add("GapEntryTakeProfitGap");
                // GridEntry has switches but no TimeFrame or Type dropdown above. GetDropDown can
                // find only these five ids for it.
                ddNames.Add("GridEntry");
                ddNames.Add("GridEntryReversionOnly");
                ddNames.Add("GridEntryTrendingOnly");
                ddNames.Add("GridEntryBuy");
                ddNames.Add("GridEntrySell");
                ddNames.Add("HeikenAshiEntry");
                ddNames.Add("HeikenAshiEntryMustMatch");
                ddNames.Add("HeikenAshiEntryMultiGrid");
                ddNames.Add("HeikenAshiEntryMustMatchGrid");
                ddNames.Add("HeikenAshiEntryCloseOnReverse");
                ddNames.Add("HeikenAshiEntrySmoothed");
                ddNames.Add("HeikenAshiEntryReversion");
                ddNames.Add("HeikenAshiEntry2");
                ddNames.Add("HeikenAshiEntry2MustMatch");
                ddNames.Add("HeikenAshiEntry2MultiGrid");
                ddNames.Add("HeikenAshiEntry2MustMatchGrid");
                ddNames.Add("HeikenAshiEntry2CloseOnReverse");
                ddNames.Add("HeikenAshiEntry2Smoothed");
                ddNames.Add("HeikenAshiEntry2Reversion");
                ddNames.Add("HighLowEntry");
                ddNames.Add("HighLowEntryMustMatch");
                ddNames.Add("HighLowEntryMultiGrid");
                ddNames.Add("HighLowEntryMustMatchGrid");
                ddNames.Add("HighLowEntryClearanceCheck");
                ddNames.Add("HighLowEntrySingleTrades");
                ddNames.Add("HighLowEntryMarketReversion");
                ddNames.Add("HighLowEntryZigZag");
                ddNames.Add("HMAEntry");
                ddNames.Add("HMAEntryMustMatch");
                ddNames.Add("HMAEntryMultiGrid");
                ddNames.Add("HMAEntryMustMatchGrid");
                ddNames.Add("HMAEntryReversion");
                ddNames.Add("HMAEntry2");
                ddNames.Add("HMAEntry2MustMatch");
                ddNames.Add("HMAEntry2MultiGrid");
                ddNames.Add("HMAEntry2MustMatchGrid");
                ddNames.Add("HMAEntry2Reversion");
                ddNames.Add("IRegressionEntry");
                ddNames.Add("IRegressionEntryMustMatch");
                ddNames.Add("IRegressionEntryMultiGrid");
                ddNames.Add("IRegressionEntryMustMatchGrid");
                ddNames.Add("IRegressionEntryReversion");
                ddNames.Add("IRegressionEntry2");
                ddNames.Add("IRegressionEntry2MustMatch");
                ddNames.Add("IRegressionEntry2MultiGrid");
                ddNames.Add("IRegressionEntry2MustMatchGrid");
                ddNames.Add("IRegressionEntry2Reversion");
                ddNames.Add("InterdayChannelBreakoutEntry");
                ddNames.Add("InterdayChannelBreakoutEntryMustMatch");
                ddNames.Add("InterdayChannelBreakoutEntryMultiGrid");
                ddNames.Add("InterdayChannelBreakoutEntryMustMatchGrid");
                ddNames.Add("LastBarEntry");
                ddNames.Add("LastBarEntryMustMatch");
                ddNames.Add("LastBarEntryMultiGrid");
                ddNames.Add("LastBarEntryMustMatchGrid");
                ddNames.Add("LastBarEntryBuy");
                ddNames.Add("LastBarEntrySell");
                ddNames.Add("MACDEntry");
                ddNames.Add("MACDEntryMustMatch");
                ddNames.Add("MACDEntryMultiGrid");
                ddNames.Add("MACDEntryMustMatchGrid");
                ddNames.Add("MACDEntry2");
                ddNames.Add("MACDEntry2MustMatch");
                ddNames.Add("MACDEntry2MultiGrid");
                ddNames.Add("MACDEntry2MustMatchGrid");
                ddNames.Add("MomentumEntry");
                ddNames.Add("MomentumEntryMustMatch");
                ddNames.Add("MomentumEntryMultiGrid");
                ddNames.Add("MomentumEntryMustMatchGrid");
                ddNames.Add("MomentumEntryReversion");
                ddNames.Add("MomentumEntry2");
                ddNames.Add("MomentumEntry2MustMatch");
                ddNames.Add("MomentumEntry2MultiGrid");
                ddNames.Add("MomentumEntry2MustMatchGrid");
                ddNames.Add("MomentumEntry2Reversion");
                ddNames.Add("MFIEntry");
                ddNames.Add("MFIEntryMustMatch");
                ddNames.Add("MFIEntryMultiGrid");
                ddNames.Add("MFIEntryMustMatchGrid");
                ddNames.Add("MFIEntryReversion");
                ddNames.Add("MFIEntry2");
                ddNames.Add("MFIEntry2MustMatch");
                ddNames.Add("MFIEntry2MultiGrid");
                ddNames.Add("MFIEntry2MustMatchGrid");
                ddNames.Add("MFIEntry2Reversion");
                ddNames.Add("MAEntry");
                ddNames.Add("MAEntryMustMatch");
                ddNames.Add("MAEntryMultiGrid");
                ddNames.Add("MAEntryMustMatchGrid");
                ddNames.Add("MAEntryReversion");
                ddNames.Add("MAEntry2");
                ddNames.Add("MAEntry2MustMatch");
                ddNames.Add("MAEntry2MultiGrid");
                ddNames.Add("MAEntry2MustMatchGrid");
                ddNames.Add("MAEntry2Reversion");
                ddNames.Add("MultiTimeFameSREntry");
                ddNames.Add("MultiTimeFameSREntryMustMatch");
                ddNames.Add("MultiTimeFameSREntryMultiGrid");
                ddNames.Add("MultiTimeFameSREntryMustMatchGrid");
                ddNames.Add("MultiTimeFameSREntryTradeS1");
                ddNames.Add("MultiTimeFameSREntryTradeS2");
                ddNames.Add("MultiTimeFameSREntryTradeS3");
                ddNames.Add("MultiTimeFameSREntryTradeR1");
                ddNames.Add("MultiTimeFameSREntryTradeR2");
                ddNames.Add("MultiTimeFameSREntryTradeR3");
                ddNames.Add("MultiTimeFameSREntry2");
                ddNames.Add("MultiTimeFameSREntry2MustMatch");
                ddNames.Add("MultiTimeFameSREntry2MultiGrid");
                ddNames.Add("MultiTimeFameSREntry2MustMatchGrid");
                ddNames.Add("MultiTimeFameSREntry2TradeS1");
                ddNames.Add("MultiTimeFameSREntry2TradeS2");
                ddNames.Add("MultiTimeFameSREntry2TradeS3");
                ddNames.Add("MultiTimeFameSREntry2TradeR1");
                ddNames.Add("MultiTimeFameSREntry2TradeR2");
                ddNames.Add("MultiTimeFameSREntry2TradeR3");
                ddNames.Add("OrderBlocksEntry");
                ddNames.Add("OrderBlocksEntryMustMatch");
                ddNames.Add("OrderBlocksEntryMultiGrid");
                ddNames.Add("OrderBlocksEntryMustMatchGrid");
                ddNames.Add("OrderBlocksEntryReversion");
                ddNames.Add("OrderBlocksEntrySetStopLoss");
                ddNames.Add("PatternRecognitionEntry");
                ddNames.Add("PatternRecognitionEntryMustMatch");
                ddNames.Add("PatternRecognitionEntryMultiGrid");
                ddNames.Add("PatternRecognitionEntryMustMatchGrid");
                ddNames.Add("PatternRecognitionEntryShootStar2");
                ddNames.Add("PatternRecognitionEntryShootStar3");
                ddNames.Add("PatternRecognitionEntryShootStar4");
                ddNames.Add("PatternRecognitionEntryHammer2");
                ddNames.Add("PatternRecognitionEntryHammer3");
                ddNames.Add("PatternRecognitionEntryHammer4");
                ddNames.Add("PatternRecognitionEntryDoji");
                ddNames.Add("PatternRecognitionEntryStars");
                ddNames.Add("PatternRecognitionEntryDarkCloudCover");
                ddNames.Add("PatternRecognitionEntryPiercingLine");
                ddNames.Add("PatternRecognitionEntryBearishEngulfing");
                ddNames.Add("PatternRecognitionEntryBullishEngulfing");
                ddNames.Add("PatternRecognitionEntry2");
                ddNames.Add("PatternRecognitionEntry2MustMatch");
                ddNames.Add("PatternRecognitionEntry2MultiGrid");
                ddNames.Add("PatternRecognitionEntry2MustMatchGrid");
                ddNames.Add("PatternRecognitionEntry2ShootStar2");
                ddNames.Add("PatternRecognitionEntry2ShootStar3");
                ddNames.Add("PatternRecognitionEntry2ShootStar4");
                ddNames.Add("PatternRecognitionEntry2Hammer2");
                ddNames.Add("PatternRecognitionEntry2Hammer3");
                ddNames.Add("PatternRecognitionEntry2Hammer4");
                ddNames.Add("PatternRecognitionEntry2Doji");
                ddNames.Add("PatternRecognitionEntry2Stars");
                ddNames.Add("PatternRecognitionEntry2DarkCloudCover");
                ddNames.Add("PatternRecognitionEntry2PiercingLine");
                ddNames.Add("PatternRecognitionEntry2BearishEngulfing");
                ddNames.Add("PatternRecognitionEntry2BullishEngulfing");
                ddNames.Add("PerfectTrendEntry");
                ddNames.Add("PerfectTrendEntryMustMatch");
                ddNames.Add("PerfectTrendEntryMultiGrid");
                ddNames.Add("PerfectTrendEntryMustMatchGrid");
                ddNames.Add("PerfectTrendEntry2");
                ddNames.Add("PerfectTrendEntry2MustMatch");
                ddNames.Add("PerfectTrendEntry2MultiGrid");
                ddNames.Add("PerfectTrendEntry2MustMatchGrid");
                // PSAREntry contributes a single switch and none of the MustMatch or MultiGrid
                // companions, while its timeframe was built as PSAREntryTimeFrame earlier.
                ddNames.Add("PSAREntry");
                ddNames.Add("RSIEntry");
                ddNames.Add("RSIEntryMustMatch");
                ddNames.Add("RSIEntryMultiGrid");
                ddNames.Add("RSIEntryMustMatchGrid");
                ddNames.Add("RSIEntryReversion");
                ddNames.Add("RSIEntry2");
                ddNames.Add("RSIEntry2MustMatch");
                ddNames.Add("RSIEntry2MultiGrid");
                ddNames.Add("RSIEntry2MustMatchGrid");
                ddNames.Add("RSIEntry2Reversion");
                ddNames.Add("RVIEntry");
                ddNames.Add("RVIEntryMustMatch");
                ddNames.Add("RVIEntryMultiGrid");
                ddNames.Add("RVIEntryMustMatchGrid");
                ddNames.Add("RVIEntry2");
                ddNames.Add("RVIEntry2MustMatch");
                ddNames.Add("RVIEntry2MultiGrid");
                ddNames.Add("RVIEntry2MustMatchGrid");
                ddNames.Add("ScalpingEntry");
                ddNames.Add("ScalpingEntryMustMatch");
                ddNames.Add("ScalpingEntryMultiGrid");
                ddNames.Add("ScalpingEntryMustMatchGrid");
                ddNames.Add("ScalpingEntryReverse");
                ddNames.Add("ScalpingEntryUseRSI");
                ddNames.Add("ScalpingEntry2");
                ddNames.Add("ScalpingEntry2MustMatch");
                ddNames.Add("ScalpingEntry2MultiGrid");
                ddNames.Add("ScalpingEntry2MustMatchGrid");
                ddNames.Add("ScalpingEntry2Reverse");
                ddNames.Add("ScalpingEntry2UseRSI");
                // The scripted-time entry has switches only; no dropdown with a ScriptedTimeEntry
                // id was built above.
                ddNames.Add("ScriptedTimeEntry");
                ddNames.Add("ScriptedTimeEntryMustMatch");
                ddNames.Add("ScriptedTimeEntryMultiGrid");
                ddNames.Add("ScriptedTimeEntryMustMatchGrid");
                ddNames.Add("SelfAdjustingRSIEntry");
                ddNames.Add("SelfAdjustingRSIEntryMustMatch");
                ddNames.Add("SelfAdjustingRSIEntryMultiGrid");
                ddNames.Add("SelfAdjustingRSIEntryMustMatchGrid");
                // Although the name reads like an averaging-method setting, it is placed in the
                // on/off list, so it gets false and true rather than the maModes choices.
                ddNames.Add("SelfAdjustingRSIEntryMAMethod");
                ddNames.Add("SelfAdjustingRSIEntryReversion");
                ddNames.Add("SelfAdjustingRSIEntry2");
                ddNames.Add("SelfAdjustingRSIEntry2MustMatch");
                ddNames.Add("SelfAdjustingRSIEntry2MultiGrid");
                ddNames.Add("SelfAdjustingRSIEntry2MustMatchGrid");
                ddNames.Add("SelfAdjustingRSIEntry2MAMethod");
                ddNames.Add("SelfAdjustingRSIEntry2Reversion");
                ddNames.Add("SinLeverageEntry");
                ddNames.Add("SinLeverageEntryMustMatch");
                ddNames.Add("SinLeverageEntryMultiGrid");
                ddNames.Add("SinLeverageEntryMustMatchGrid");
                ddNames.Add("SinLeverageEntry2");
                ddNames.Add("SinLeverageEntry2MustMatch");
                ddNames.Add("SinLeverageEntry2MultiGrid");
                ddNames.Add("SinLeverageEntry2MustMatchGrid");
                // The snowballing switches are listed here, but SnowBallingType, with MARGIN "0"
                // and POSITION GAIN "1", is built much further down as an explicit dropdown.
                ddNames.Add("SnowBalling");
                ddNames.Add("SnowBallingManualEntry");
                ddNames.Add("StandardDeviationEntry");
                ddNames.Add("StandardDeviationEntryMustMatch");
                ddNames.Add("StandardDeviationEntryMultiGrid");
                ddNames.Add("StandardDeviationEntryMustMatchGrid");
                ddNames.Add("StandardDeviationEntry2");
                ddNames.Add("StandardDeviationEntry2MustMatch");
                ddNames.Add("StandardDeviationEntry2MultiGrid");
                ddNames.Add("StandardDeviationEntry2MustMatchGrid");
                ddNames.Add("StochEntry");
                ddNames.Add("StochEntryMustMatch");
                ddNames.Add("StochEntryMultiGrid");
                ddNames.Add("StochEntryMustMatchGrid");
                ddNames.Add("StochEntryReversion");
                ddNames.Add("StochEntry2");
                ddNames.Add("StochEntry2MustMatch");
                ddNames.Add("StochEntry2MultiGrid");
                ddNames.Add("StochEntry2MustMatchGrid");
                ddNames.Add("StochEntry2Reversion");
                ddNames.Add("StraddleEntry");
                ddNames.Add("StraddleEntryMustMatch");
                ddNames.Add("StraddleEntryMultiGrid");
                ddNames.Add("StraddleEntryMustMatchGrid");
                ddNames.Add("StraddleATR");
                ddNames.Add("SuperTrendEntry");
                ddNames.Add("SuperTrendEntryMustMatch");
                ddNames.Add("SuperTrendEntryMultiGrid");
                ddNames.Add("SuperTrendEntryMustMatchGrid");
                ddNames.Add("SuperTrendEntry2");
                ddNames.Add("SuperTrendEntry2MustMatch");
                ddNames.Add("SuperTrendEntry2MultiGrid");
                ddNames.Add("SuperTrendEntry2MustMatchGrid");
                ddNames.Add("TEMAEntry");
                ddNames.Add("TEMAEntryMustMatch");
                ddNames.Add("TEMAEntryMultiGrid");
                ddNames.Add("TEMAEntryMustMatchGrid");
                ddNames.Add("TEMAEntryReversion");
                ddNames.Add("TEMAEntry2");
                ddNames.Add("TEMAEntry2MustMatch");
                ddNames.Add("TEMAEntry2MultiGrid");
                ddNames.Add("TEMAEntry2MustMatchGrid");
                ddNames.Add("TEMAEntry2Reversion");
                // TimeEntry and TimedEntry are distinct features with separate switch sets. Only
                // TimedEntry has TimeFrame and Type dropdowns above.
                ddNames.Add("TimeEntry");
                ddNames.Add("TimeEntryMustMatch");
                ddNames.Add("TimeEntryMultiGrid");
                ddNames.Add("TimeEntryMustMatchGrid");
                ddNames.Add("TimeEntryBuy");
                ddNames.Add("TimeEntrySell");
                ddNames.Add("TimedEntry");
                ddNames.Add("TimedEntryMustMatch");
                ddNames.Add("TimedEntryMultiGrid");
                ddNames.Add("TimedEntryMustMatchGrid");
                ddNames.Add("TMAEntry");
                ddNames.Add("TMAEntryMustMatch");
                ddNames.Add("TMAEntryMultiGrid");
                ddNames.Add("TMAEntryMustMatchGrid");
                ddNames.Add("TMAEntryReversion");
                ddNames.Add("TMAEntry2");
                ddNames.Add("TMAEntry2MustMatch");
                ddNames.Add("TMAEntry2MultiGrid");
                ddNames.Add("TMAEntry2MustMatchGrid");
                ddNames.Add("TMAEntry2Reversion");
                ddNames.Add("TrailingEntry");
                ddNames.Add("TrendBeginnerEntry");
                ddNames.Add("TrendBeginnerEntryMustMatch");
                ddNames.Add("TrendBeginnerEntryMultiGrid");
                ddNames.Add("TrendBeginnerEntryMustMatchGrid");
                ddNames.Add("TrendBeginnerEntry2");
                ddNames.Add("TrendBeginnerEntry2MustMatch");
                ddNames.Add("TrendBeginnerEntry2MultiGrid");
                ddNames.Add("TrendBeginnerEntry2MustMatchGrid");
                ddNames.Add("ThirdEyeEntry");
                ddNames.Add("ThirdEyeEntryMustMatch");
                ddNames.Add("ThirdEyeEntryMultiGrid");
                ddNames.Add("ThirdEyeEntryMustMatchGrid");
                ddNames.Add("ThirdEyeEntryWeakZones");
                ddNames.Add("ThirdEyeEntryUntestedZones");
                ddNames.Add("ThirdEyeEntryTurncoatZones");
                ddNames.Add("ThirdEyeEntryReversion");
                ddNames.Add("ThirdEyeEntry2");
                ddNames.Add("ThirdEyeEntry2MustMatch");
                ddNames.Add("ThirdEyeEntry2MultiGrid");
                ddNames.Add("ThirdEyeEntry2MustMatchGrid");
                ddNames.Add("ThirdEyeEntry2WeakZones");
                ddNames.Add("ThirdEyeEntry2UntestedZones");
                ddNames.Add("ThirdEyeEntry2TurncoatZones");
                ddNames.Add("ThirdEyeEntry2Reversion");
                ddNames.Add("TodaysTrendEntry");
                ddNames.Add("TodaysTrendEntryMustMatch");
                ddNames.Add("TodaysTrendEntryMultiGrid");
                ddNames.Add("TodaysTrendEntryMustMatchGrid");
                ddNames.Add("TrendHistoryEntry");
                ddNames.Add("TrendHistoryEntryMustMatch");
                ddNames.Add("TrendHistoryEntryMultiGrid");
                ddNames.Add("TrendHistoryEntryMustMatchGrid");
                ddNames.Add("TrendHistoryEntry2");
                ddNames.Add("TrendHistoryEntry2MustMatch");
                ddNames.Add("TrendHistoryEntry2MultiGrid");
                ddNames.Add("TrendHistoryEntry2MustMatchGrid");
                ddNames.Add("TrendScalpEntry");
                ddNames.Add("TrendScalpEntryMustMatch");
                ddNames.Add("TrendScalpEntryMultiGrid");
                ddNames.Add("TrendScalpEntryMustMatchGrid");
                ddNames.Add("TrendScalpEntryT3Original");
                ddNames.Add("TrendScalpEntry2");
                ddNames.Add("TrendScalpEntry2MustMatch");
                ddNames.Add("TrendScalpEntry2MultiGrid");
                ddNames.Add("TrendScalpEntry2MustMatchGrid");
                ddNames.Add("TrendScalpEntry2T3Original");
                ddNames.Add("TrixEntry");
                ddNames.Add("TrixEntryMustMatch");
                ddNames.Add("TrixEntryMultiGrid");
                ddNames.Add("TrixEntryMustMatchGrid");
                ddNames.Add("TrixEntry2");
                ddNames.Add("TrixEntry2MustMatch");
                ddNames.Add("TrixEntry2MultiGrid");
                ddNames.Add("TrixEntry2MustMatchGrid");
                ddNames.Add("VPMOEntry");
                ddNames.Add("VPMOEntryMustMatch");
                ddNames.Add("VPMOEntryMultiGrid");
                ddNames.Add("VPMOEntryMustMatchGrid");
                ddNames.Add("VPMOEntryReversion");
                ddNames.Add("VPMOEntry2");
                ddNames.Add("VPMOEntry2MustMatch");
                ddNames.Add("VPMOEntry2MultiGrid");
                ddNames.Add("VPMOEntry2MustMatchGrid");
                ddNames.Add("VPMOEntry2Reversion");
                ddNames.Add("VWAPBandsEntry");
                ddNames.Add("VWAPBandsEntryMustMatch");
                ddNames.Add("VWAPBandsEntryMultiGrid");
                ddNames.Add("VWAPBandsEntryMustMatchGrid");
                ddNames.Add("VWAPBandsEntryReversion");
                ddNames.Add("VWAPBandsEntryUseBand1");
                ddNames.Add("VWAPBandsEntryUseBand2");
                ddNames.Add("VWAPBandsEntryUseBand3");
                ddNames.Add("VWAPBandsEntry2");
                ddNames.Add("VWAPBandsEntry2MustMatch");
                ddNames.Add("VWAPBandsEntry2MultiGrid");
                ddNames.Add("VWAPBandsEntry2MustMatchGrid");
                ddNames.Add("VWAPBandsEntry2Reversion");
                ddNames.Add("VWAPBandsEntry2UseBand1");
                ddNames.Add("VWAPBandsEntry2UseBand2");
                ddNames.Add("VWAPBandsEntry2UseBand3");
                ddNames.Add("WilliamsREntry");
                ddNames.Add("WilliamsREntryMustMatch");
                ddNames.Add("WilliamsREntryMultiGrid");
                ddNames.Add("WilliamsREntryMustMatchGrid");
                ddNames.Add("WilliamsREntryReversion");
                ddNames.Add("WilliamsREntry2");
                ddNames.Add("WilliamsREntry2MustMatch");
                ddNames.Add("WilliamsREntry2MultiGrid");
                ddNames.Add("WilliamsREntry2MustMatchGrid");
                ddNames.Add("WilliamsREntry2Reversion");

                // Switches for the neural-network entry, including the training options and one
                // enable switch per numbered input. Their timeframe, price and averaging dropdowns
                // were built earlier.
                ddNames.Add("NeuralNetworkEntry");
                ddNames.Add("NeuralNetworkEntryMustMatch");
                ddNames.Add("NeuralNetworkEntryMultiGrid");
                ddNames.Add("NeuralNetworkEntryMustMatchGrid");
                ddNames.Add("NeuralNetworkEntryCloseOnReverse");
                ddNames.Add("NeuralNetworkEntrySaveDuringTesting");
                ddNames.Add("NeuralNetworkEntryLSTM");
                ddNames.Add("NeuralNetworkEntryCNNAccendingLayer");
                ddNames.Add("NeuralNetworkEntryCNNDecendingLayer");
                ddNames.Add("NeuralNetworkEntryTraining");
                ddNames.Add("NeuralNetworkEntryTrainingDoEndDate");
                ddNames.Add("NeuralNetworkEntryTrainingMixedSignals");
                ddNames.Add("NeuralNetworkEntryTrainingPeriodic");
                ddNames.Add("NeuralNetworkEntryTrainingPeriodicWipe");
                ddNames.Add("NeuralNetworkEntryInputBarInfo1");
                ddNames.Add("NeuralNetworkEntryInputBarInfo1Close");
                ddNames.Add("NeuralNetworkEntryInputBarInfo1High");
                ddNames.Add("NeuralNetworkEntryInputBarInfo1Low");
                ddNames.Add("NeuralNetworkEntryInputBarInfo2");
                ddNames.Add("NeuralNetworkEntryInputBarInfo2Close");
                ddNames.Add("NeuralNetworkEntryInputBarInfo2High");
                ddNames.Add("NeuralNetworkEntryInputBarInfo2Low");
                ddNames.Add("NeuralNetworkEntryInputBarInfo3");
                ddNames.Add("NeuralNetworkEntryInputBarInfo3Close");
                ddNames.Add("NeuralNetworkEntryInputBarInfo3High");
                ddNames.Add("NeuralNetworkEntryInputBarInfo3Low");
                ddNames.Add("NeuralNetworkEntryInputRSI1");
                ddNames.Add("NeuralNetworkEntryInputRSI2");
                ddNames.Add("NeuralNetworkEntryInputRSI3");
                ddNames.Add("NeuralNetworkEntryInputMA1");
                ddNames.Add("NeuralNetworkEntryInputMA2");
                ddNames.Add("NeuralNetworkEntryInputMA3");
                ddNames.Add("NeuralNetworkEntryInputCCI1");
                ddNames.Add("NeuralNetworkEntryInputCCI2");
                ddNames.Add("NeuralNetworkEntryInputCCI3");
                ddNames.Add("NeuralNetworkEntryInputATR1");
                ddNames.Add("NeuralNetworkEntryInputATR2");
                ddNames.Add("NeuralNetworkEntryInputATR3");
                ddNames.Add("NeuralNetworkEntryInputTEMA1");
                ddNames.Add("NeuralNetworkEntryInputTEMA2");
                ddNames.Add("NeuralNetworkEntryInputTEMA3");
                ddNames.Add("NeuralNetworkEntryInputMACD1");
                ddNames.Add("NeuralNetworkEntryInputMACD2");
                ddNames.Add("NeuralNetworkEntryInputMACD3");

                // From here, switch names and explicit dropdowns are interleaved feature by
                // feature. Only the order of ret.Add calls affects the result among explicit
                // dropdowns; the ddNames entries still become dropdowns only in the final loop.
                ddNames.Add("ReverseLotIncrease");
                ddNames.Add("ReverseLotIncreaseMatchReverse");
                ddNames.Add("ReverseLotIncreaseRSIEntryOverride");
                // Although this block sits among switch names, it is added to ret right away. It
                // therefore still precedes every true/false dropdown in the result.
                opd = new ObjEADropDown("ReverseLotIncreaseRSIEntryOverrideTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ReverseLotIncreaseRSIEntryOverridePrice");
                opd.values = priceModes1;
                ret.Add(opd);

                ddNames.Add("EquityCloseProfit");
                ddNames.Add("EquityCloseLoss");

                ddNames.Add("ThreeEMAEntry");
                ddNames.Add("ThreeEMAEntryMustMatch");
                ddNames.Add("ThreeEMAEntryMultiGrid");
                ddNames.Add("ThreeEMAEntryMustMatchGrid");
                ddNames.Add("ThreeEMAEntryReversion");
                opd = new ObjEADropDown("ThreeEMAEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAMethod1");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAPrice1");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAMethod2");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAPrice2");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAMethod3");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntryMAPrice3");
                opd.values = priceModes1;
                ret.Add(opd);

                // SIGNAL "0" and DIRECTION "1". DIRECTION is "1" here but "0" in the two-choice
                // Type lists of the older entries, so the two codings must not be mixed up.
                opd = new ObjEADropDown("ThreeEMAEntryType");
                opd.values.Add(new ObjEADropDownValue("SIGNAL", "0"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "1"));
                ret.Add(opd);

                ddNames.Add("ThreeEMAEntry2");
                ddNames.Add("ThreeEMAEntry2MustMatch");
                ddNames.Add("ThreeEMAEntry2MultiGrid");
                ddNames.Add("ThreeEMAEntry2MustMatchGrid");
                ddNames.Add("ThreeEMAEntry2Reversion");
                opd = new ObjEADropDown("ThreeEMAEntry2TimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAMethod1");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAPrice1");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAMethod2");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAPrice2");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAMethod3");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("ThreeEMAEntry2MAPrice3");
                opd.values = priceModes1;
                ret.Add(opd);

                // The second three-EMA entry repeats the TimeFrame, three method, three price and
                // Type dropdowns under ids with "Entry2". Its Type list is a separate copy with
                // the same SIGNAL and DIRECTION codes.
                opd = new ObjEADropDown("ThreeEMAEntry2Type");
                opd.values.Add(new ObjEADropDownValue("SIGNAL", "0"));
                opd.values.Add(new ObjEADropDownValue("DIRECTION", "1"));
                ret.Add(opd);

                ddNames.Add("RenkoEntry");
                ddNames.Add("RenkoEntryMustMatch");
                ddNames.Add("RenkoEntryMultiGrid");
                ddNames.Add("RenkoEntryMustMatchGrid");
                ddNames.Add("RenkoEntryUseStopLoss");
                ddNames.Add("RenkoEntryUseExit");
                ddNames.Add("RenkoEntryUseTicks");
                ddNames.Add("RenkoEntryRSIEnable");
                ddNames.Add("RenkoEntryExitOnReverse");
                ddNames.Add("RenkoEntryExitOnMAFastCross");
                opd = new ObjEADropDown("RenkoEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Choices are listed out of code order: MA DIRECTION "0", MA DIRECTION CROSS "3",
                // MA FAST CROSS "1" and SIMPLE "2". The second choice in the list is code "3", so
                // deriving a value from the selected position would pick the wrong mode; the
                // chosen entry's value string must be used.
                opd = new ObjEADropDown("RenkoEntrySignalType");
                opd.values.Add(new ObjEADropDownValue("MA DIRECTION", "0"));
                opd.values.Add(new ObjEADropDownValue("MA DIRECTION CROSS", "3"));
                opd.values.Add(new ObjEADropDownValue("MA FAST CROSS", "1"));
                opd.values.Add(new ObjEADropDownValue("SIMPLE", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("RenkoEntryMAFastMethod");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("RenkoEntryMASlowMethod");
                opd.values = maModes;
                ret.Add(opd);

                // The breakout entry contributes four switches and a single TimeFrame dropdown,
                // with no Type list or "2" variant.
                ddNames.Add("BreakoutEntry");
                ddNames.Add("BreakoutEntryMustMatch");
                ddNames.Add("BreakoutEntryMultiGrid");
                ddNames.Add("BreakoutEntryMustMatchGrid");
                opd = new ObjEADropDown("BreakoutEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // General switches unrelated to any one entry, added late in the method. They
                // still become true/false dropdowns only in the final loop, after all explicit
                // dropdowns.
                ddNames.Add("StopTradingFridayNight");
                ddNames.Add("StopTradingFridayNightClosePositions");
                ddNames.Add("StopTradingFridayNightCloseOrders");
                ddNames.Add("MaxSpreadAppliesToPendingOrders");
                ddNames.Add("StopLossLastExtreme");
                ddNames.Add("FractalTrailingExit");
                ddNames.Add("MoneyTrailingBuySellCombined");
                ddNames.Add("PartialExitBreakEven");
                ddNames.Add("AvoidXmasHoliday");
                ddNames.Add("EntryAllowMarketEntryForStopOrders");

                ddNames.Add("SurgeExit");
                opd = new ObjEADropDown("SurgeExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // FAST is "1" and FAST & SLOW is "2", with nothing at "0". The surge exit's fast
                // and slow averaging modes that follow use maModes.
                opd = new ObjEADropDown("SurgeExitMode");
                opd.values.Add(new ObjEADropDownValue("FAST", "1"));
                opd.values.Add(new ObjEADropDownValue("FAST & SLOW", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("SurgeExitMAFastMode");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("SurgeExitMASlowMode");
                opd.values = maModes;
                ret.Add(opd);

                ddNames.Add("EquityCloseProfitBuySellCheck");
                ddNames.Add("MarketPendingEntryBreakout");

                ddNames.Add("BandsEntry");
                ddNames.Add("BandsEntryMustMatch");
                ddNames.Add("BandsEntryMultiGrid");
                ddNames.Add("BandsEntryMustMatchGrid");
                ddNames.Add("BandsEntryVolSmoothing");
                ddNames.Add("BandsEntryReversion");
                opd = new ObjEADropDown("BandsEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // Three band types coded "0" to "2". The bands entry's averaging method, price and
                // volatility-averaging method dropdowns follow and use maModes and priceModes1.
                opd = new ObjEADropDown("BandsEntryType");
                opd.values.Add(new ObjEADropDownValue("SIGNAL", "0"));
                opd.values.Add(new ObjEADropDownValue("STANDARD DEVIATION", "1"));
                opd.values.Add(new ObjEADropDownValue("ATR", "2"));
                ret.Add(opd);

                opd = new ObjEADropDown("BandsEntryMAMethod");
                opd.values = maModes;
                ret.Add(opd);

                opd = new ObjEADropDown("BandsEntryMAPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("BandsEntryVolMAMethod");
                opd.values = maModes;
                ret.Add(opd);

                ddNames.Add("SolarWindMomentumEntry");
                ddNames.Add("SolarWindMomentumEntryMustMatch");
                ddNames.Add("SolarWindMomentumEntryMultiGrid");
                ddNames.Add("SolarWindMomentumEntryMustMatchGrid");
                ddNames.Add("SolarWindMomentumEntryReversion");
                opd = new ObjEADropDown("SolarWindMomentumEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The only choice is SIGNAL with code "0", so this dropdown offers no real
                // alternative. It is still built explicitly rather than as a switch.
                opd = new ObjEADropDown("SolarWindMomentumEntryType");
                opd.values.Add(new ObjEADropDownValue("SIGNAL", "0"));
                ret.Add(opd);

                opd = new ObjEADropDown("SolarWindMomentumEntryMomPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                opd = new ObjEADropDown("SolarWindMomentumEntryMomMAMethod");
                opd.values = maModes;
                ret.Add(opd);

                ddNames.Add("MoneyManagementOnlyIncrease");
                ddNames.Add("ReverseStopLossEntry");
                ddNames.Add("StopTradingDayAfterGain");
                ddNames.Add("LimitSingleDirection");

                // Only one timeframe dropdown serves the timed multi-exit. Its six numbered parts,
                // TimedMultiExit1 to TimedMultiExit6, are plain switches.
                ddNames.Add("TimedMultiExit");
                opd = new ObjEADropDown("TimedMultiExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                ddNames.Add("TimedMultiExit1");
                ddNames.Add("TimedMultiExit2");
                ddNames.Add("TimedMultiExit3");
                ddNames.Add("TimedMultiExit4");
                ddNames.Add("TimedMultiExit5");
                ddNames.Add("TimedMultiExit6");
                ddNames.Add("TrailingStopIncrementsPositiveOnly");
                ddNames.Add("TrailingTakeProfitReverse");
                // The day-time filter's weekday switches mirror the DayFilter ones earlier, but
                // under their own ids. DayTimeFilterExclude is a further switch alongside them.
                ddNames.Add("DayTimeFilter");
                ddNames.Add("DayTimeFilterExclude");
                ddNames.Add("DayTimeFilterSunday");
                ddNames.Add("DayTimeFilterMonday");
                ddNames.Add("DayTimeFilterTuesday");
                ddNames.Add("DayTimeFilterWednesday");
                ddNames.Add("DayTimeFilterThursday");
                ddNames.Add("DayTimeFilterFriday");
                ddNames.Add("HighActivityFilterCombineDirection");

                ddNames.Add("HLCandleEntry");
                opd = new ObjEADropDown("HLCandleEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                ddNames.Add("KeltnerEntry");
                ddNames.Add("KeltnerEntryMustMatch");
                ddNames.Add("KeltnerEntryMultiGrid");
                ddNames.Add("KeltnerEntryMustMatchGrid");
                opd = new ObjEADropDown("KeltnerEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // MARGIN "0" and POSITION GAIN "1". This dropdown belongs with the SnowBalling
                // switches that were added to ddNames much earlier.
                opd = new ObjEADropDown("SnowBallingType");
                opd.values.Add(new ObjEADropDownValue("MARGIN", "0"));
                opd.values.Add(new ObjEADropDownValue("POSITION GAIN", "1"));
                ret.Add(opd);

                ddNames.Add("SnowBallingStopLossLastPosition");
                ddNames.Add("SnowBallingBreakEven");
                ddNames.Add("TimedEntryBreakoutAddSpreadToBuy");

                ddNames.Add("TimedMultiEntry");
                ddNames.Add("TimedMultiEntryMustMatch");
                ddNames.Add("TimedMultiEntryMultiGrid");
                ddNames.Add("TimedMultiEntryMustMatchGrid");
                opd = new ObjEADropDown("TimedMultiEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                ddNames.Add("TimedMultiEntry1");
                ddNames.Add("TimedMultiEntry2");
                ddNames.Add("TimedMultiEntry3");
                ddNames.Add("TimedMultiEntry4");
                ddNames.Add("TimedMultiEntry5");
                ddNames.Add("TimedMultiEntry6");
                ddNames.Add("TimedMultiEntryBreakoutAddSpreadToBuy");
                // Built after the TimedMultiEntry names even though it belongs to the fractal
                // trailing exit switched on by FractalTrailingExit. Placement only affects its
                // position among the explicit dropdowns in ret.
                opd = new ObjEADropDown("FractalTrailingExitTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                ddNames.Add("BBEngulfingEntry");
                ddNames.Add("BBEngulfingEntryMustMatch");
                ddNames.Add("BBEngulfingEntryMultiGrid");
                ddNames.Add("BBEngulfingEntryMustMatchGrid");
                opd = new ObjEADropDown("BBEngulfingEntryTimeFrame");
                opd.values = timeframes;
                ret.Add(opd);

                // The last explicit dropdown. Its price choices come from priceModes1, so
                // everything after this point in ret is a true/false switch.
                opd = new ObjEADropDown("BBEngulfingEntryBBPrice");
                opd.values = priceModes1;
                ret.Add(opd);

                // Turns each collected name into a dropdown assigned boolVals, in the order the
                // names were added. Each of them receives the same boolVals list instance, so an
                // extra entry added to boolVals earlier would be offered by every switch. A name
                // added twice yields two entries with one id, and GetDropDown returns the first.
                for (int i = 0; i < ddNames.Count; i++)
                {
                    opd = new ObjEADropDown(ddNames[i]);
                    opd.values = boolVals;
                    ret.Add(opd);
                }
            }
            // Reached on both paths: with the full catalogue for a recognized file name, and with
            // ret still empty for any other name.
            return ret;
        }
    }
}
