/*
 * Holds a flat set of settings as public auto-properties with no logic or validation, so every
 * value starts at the language default: null for strings, zero for ints, false for bools.
 */
namespace DalraTra.Classes.ValueObjects;

#region Class: ObjSettings

/// <summary>
/// Any holder of an instance can read or overwrite any value, and nothing here keeps related values
/// consistent.
/// </summary>
public class ObjSettings
{
    public string mt4TesterSort { get; set; }
    public string mt4ReportSort { get; set; }

    public string identifier { get; set; }
    public string mt4Path { get; set; }
    /// <summary>
    /// Each of the three logins is a separate account, password and server triple rather than a
    /// collection, so a fourth login needs three more properties.
    /// </summary>
    public string mt4Login1Account { get; set; }
    public string mt4Login1Password { get; set; }
    public string mt4Login1Server { get; set; }
    public string mt4Login2Account { get; set; }
    public string mt4Login2Password { get; set; }
    public string mt4Login2Server { get; set; }
    public string mt4Login3Account { get; set; }
    public string mt4Login3Password { get; set; }
    public string mt4Login3Server { get; set; }
    public string dataFolder { get; set; }
    /// <summary>
    /// Dates are kept as strings, so assigning one parses or range-checks nothing, and an unset
    /// date is null.
    /// </summary>
    public string downloadStartDate { get; set; }
    public string dayLightSavings { get; set; }
    public int gmtOffset { get; set; }
    public string exportStartDate { get; set; }
    public string exportEndDate { get; set; }
    /// <summary>
    /// Each timeframe has its own flag, so a new instance selects none of them.
    /// </summary>
    public bool exportM1 { get; set; }
    public bool exportM5 { get; set; }
    public bool exportM15 { get; set; }
    public bool exportM30 { get; set; }
    public bool exportH1 { get; set; }
    public bool exportH4 { get; set; }
    public bool exportD1 { get; set; }
    public bool exportW1 { get; set; }
    public bool exportMN { get; set; }
    public string mt4TesterStartDate { get; set; }
    public string mt4TesterEndDate { get; set; }
    public string mt4TesterSymbol { get; set; }
    public int mt4TesterTimeFrame { get; set; }
    public string mt4TesterOptimisationType { get; set; }
    public string accountCurrency { get; set; }
    public string mt4TesterExpertAdvisor { get; set; }
    public int mt4TesterCPUCores { get; set; }
    public int mt4TesterInitialisationCPUCores { get; set; }
    public bool mt4TesterRequiresInitialisation { get; set; }
    public int mt4AccountBalance { get; set; }
    public int mt4ModelType { get; set; }
    public int mt4Spread { get; set; }
    public bool mt4HideMT4 { get; set; }
    public bool mt4AllPairs { get; set; }
    public string language { get; set; }
    public int accountMargin { get; set; }
    public int accountCommission { get; set; }
    /// <summary>
    /// mt4Paths and symbolMappings are single strings; any list inside them is not split or parsed
    /// here.
    /// </summary>
    public string mt4Paths { get; set; }
    public string symbolMappings { get; set; }
    public bool mt4DiscardBadResults { get; set; }
    public bool mt4RandomOrder { get; set; }
    public bool mt4Evo { get; set; }
    public int mt4EvoCnt { get; set; }
    public string testerCurrentFile { get; set; }
    public bool optimiserSkipDataUpdate { get; set; }

}

#endregion
