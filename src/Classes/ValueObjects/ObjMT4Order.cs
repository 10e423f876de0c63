/*
 * Holds one trade order's values as plain get/set properties and moves them to and from a saved
 * form. GetSaveObject copies each property onto an ExpandoObject under the same lower-case key,
 * turning the two DateTime values into tick counts. Load reads those keys back from a JsonElement
 * through the GeneralUtils helpers and rebuilds the dates from the ticks. The two methods form a
 * round trip, so key names and value types in one must match the other.
 */
using DalraTra.Classes.Utils;
using System.Text.Json;

namespace DalraTra.Classes.ValueObjects;

public class ObjMT4Order
{

    /// <summary>
    /// These are backing fields for the properties below. No property checks or changes a value on
    /// get or set, so any value, including a null string, is stored as given.
    /// </summary>
    private int _id;
    private string _type;
    private string _typeClose;
    private double _profit;
    private double _profitPips;
    private DateTime _openTime;
    private DateTime _closeTime;
    private double _openPrice;
    private double _closePrice;
    private double _stopLoss;
    private double _stopLossPips;
    private double _takeProfit;
    private double _takeProfitPips;
    private double _commission;
    private double _lots;
    private double _equityDrawDown;
    private bool _complete;
    private bool _open;
    private bool _applied;


    public int id { get { return _id; } set { _id = value; } }
    public string type { get { return _type; } set { _type = value; } }
    public string typeClose { get { return _typeClose; } set { _typeClose = value; } }
    public double profit { get { return _profit; } set { _profit = value; } }
    public double profitPips { get { return _profitPips; } set { _profitPips = value; } }
    public DateTime openTime { get { return _openTime; } set { _openTime = value; } }
    public DateTime closeTime { get { return _closeTime; } set { _closeTime = value; } }
    public double openPrice { get { return _openPrice; } set { _openPrice = value; } }
    public double closePrice { get { return _closePrice; } set { _closePrice = value; } }
    public double stopLoss { get { return _stopLoss; } set { _stopLoss = value; } }
    public double stopLossPips { get { return _stopLossPips; } set { _stopLossPips = value; } }
    public double takeProfit { get { return _takeProfit; } set { _takeProfit = value; } }
    public double takeProfitPips { get { return _takeProfitPips; } set { _takeProfitPips = value; } }
    public double commission { get { return _commission; } set { _commission = value; } }
    public double lots { get { return _lots; } set { _lots = value; } }
    public double equityDrawDown { get { return _equityDrawDown; } set { _equityDrawDown = value; } }
    public bool complete { get { return _complete; } set { _complete = value; } }
    public bool open { get { return _open; } set { _open = value; } }
    public bool applied { get { return _applied; } set { _applied = value; } }


    /// <summary>
    /// Returns a new ExpandoObject rather than this instance, so the saved shape holds only these
    /// keys and raw numbers. Values are read at call time, so later changes to the order do not
    /// reach an object already returned.
    /// </summary>
    public dynamic GetSaveObject()
    {
        dynamic obj = new System.Dynamic.ExpandoObject();

        obj.id = id;
        obj.type = type;
        obj.typeClose = typeClose;
        obj.profit = profit;
        obj.profitPips = profitPips;
        // Ticks is only the 100-nanosecond count, so the DateTime Kind is not saved. A default
        // DateTime saves as 0.
        obj.openTime = openTime.Ticks;
        obj.closeTime = closeTime.Ticks;
        obj.openPrice = openPrice;
        obj.closePrice = closePrice;
        obj.stopLoss = stopLoss;
        obj.stopLossPips = stopLossPips;
        obj.takeProfit = takeProfit;
        obj.takeProfitPips = takeProfitPips;
        obj.commission = commission;
        obj.lots = lots;
        obj.equityDrawDown = equityDrawDown;
        obj.complete = complete;
        obj.open = open;
        obj.applied = applied;

        return obj;
    }

    /// <summary>
    /// Overwrites every property from its matching key. A field added to the class must also be
    /// added here and in GetSaveObject under the same key, or it will not survive a save and load.
    /// </summary>
    public void Load(JsonElement json)
    {
        id = GeneralUtils.GetJsonInt(json, "id");
        type = GeneralUtils.GetJsonString(json, "type");
        typeClose = GeneralUtils.GetJsonString(json, "typeClose");
        profit = GeneralUtils.GetJsonDouble(json, "profit");
        profitPips = GeneralUtils.GetJsonDouble(json, "profitPips");
        // new DateTime(long) rebuilds the time with Kind Unspecified, so a UTC or local marker
        // from before saving is not restored. A saved value of 0 comes back as DateTime.MinValue.
        openTime = new DateTime(GeneralUtils.GetJsonLong(json, "openTime"));
        closeTime = new DateTime(GeneralUtils.GetJsonLong(json, "closeTime"));
        openPrice = GeneralUtils.GetJsonDouble(json, "openPrice");
        closePrice = GeneralUtils.GetJsonDouble(json, "closePrice");
        stopLoss = GeneralUtils.GetJsonDouble(json, "stopLoss");
        stopLossPips = GeneralUtils.GetJsonDouble(json, "stopLossPips");
        takeProfit = GeneralUtils.GetJsonDouble(json, "takeProfit");
        takeProfitPips = GeneralUtils.GetJsonDouble(json, "takeProfitPips");
        commission = GeneralUtils.GetJsonDouble(json, "commission");
        lots = GeneralUtils.GetJsonDouble(json, "lots");
        equityDrawDown = GeneralUtils.GetJsonDouble(json, "equityDrawDown");
        complete = GeneralUtils.GetJsonBoolean(json, "complete");
        open = GeneralUtils.GetJsonBoolean(json, "open");
        applied = GeneralUtils.GetJsonBoolean(json, "applied");
    }
}
