/*
 * Holds an in-memory table of display texts keyed by an identifier and a language code. It looks
 * them up for the language chosen in the model's settings. Load rebuilds the table from a fixed
 * list, and GetTranslation scans it for an entry whose id and language both match. The constructor
 * fills nothing, so Load has to run before any lookup returns text.
 */
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes
{
    public class Translations
    {
        private Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// Stays empty until Load runs, and every entry Load adds uses the language code EN.
        /// </summary>
        List<ObjTranslation> _translations = new List<ObjTranslation>();

        public Translations()
        { }

        public void Load()
        {
            // Clearing first lets Load be called again without the list gaining duplicate entries.
            _translations.Clear();
            // The EN id maps to the language's own display name, English.
            _translations.Add(new ObjTranslation("EN", "EN", "English"));
            _translations.Add(new ObjTranslation("TICK", "EN", "Tick"));
            _translations.Add(new ObjTranslation("RENKO", "EN", "Renko"));
            _translations.Add(new ObjTranslation("TIME", "EN", "Time"));
            _translations.Add(new ObjTranslation("YES", "EN", "Yes"));
            _translations.Add(new ObjTranslation("NO", "EN", "No"));
            _translations.Add(new ObjTranslation("RSI", "EN", "RSI"));
            _translations.Add(new ObjTranslation("MOVING_AVERAGE", "EN", "Moving Average"));
            _translations.Add(new ObjTranslation("PSAR", "EN", "PSAR"));
            _translations.Add(new ObjTranslation("RMI", "EN", "RMI"));
            _translations.Add(new ObjTranslation("MACD", "EN", "MACD"));
            _translations.Add(new ObjTranslation("ATR", "EN", "ATR"));
            _translations.Add(new ObjTranslation("FRACTALS", "EN", "Fractals"));
            _translations.Add(new ObjTranslation("POSITION_BUY", "EN", "Position Buy"));
            _translations.Add(new ObjTranslation("POSITION_SELL", "EN", "Position Sell"));
            _translations.Add(new ObjTranslation("POSITION_BUY_STOP", "EN", "Position Buy Stop"));
            _translations.Add(new ObjTranslation("POSITION_SELL_STOP", "EN", "Position Sell Stop"));
            _translations.Add(new ObjTranslation("POSITION_BUY_LIMIT", "EN", "Position Buy Limit"));
            _translations.Add(new ObjTranslation("POSITION_SELL_LIMIT", "EN", "Position Sell Limit"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_BUY", "EN", "Order Close All Buy"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_SELL", "EN", "Order Close All Sell"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_BUY_SELL", "EN", "Order Close All Buy & Sell"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_BUY_ORDERS", "EN", "Close All Buy Orders"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_SELL_ORDERS", "EN", "Close All Sell Orders"));
            _translations.Add(new ObjTranslation("ORDER_CLOSE_ALL_ORDERS", "EN", "Close All Orders"));
            _translations.Add(new ObjTranslation("TRAILING_STOP", "EN", "Trailing Stop"));
            _translations.Add(new ObjTranslation("PRICE_AVERAGING", "EN", "Price Averaging"));
            _translations.Add(new ObjTranslation("TIME_AVERAGING", "EN", "Time Averaging"));
            _translations.Add(new ObjTranslation("LOGIC_AND", "EN", "Logic AND"));
            _translations.Add(new ObjTranslation("LOGIC_OR", "EN", "Logic OR"));
            _translations.Add(new ObjTranslation("VALUE_GREATER_THAN", "EN", "Value Greater Than"));
            _translations.Add(new ObjTranslation("VALUE_LESS_THAN", "EN", "Value Less Than"));
            _translations.Add(new ObjTranslation("VALUE_EQUAL_GREATER_THAN", "EN", "Value Equal Greater Than"));
            _translations.Add(new ObjTranslation("VALUE_EQUAL_LESS_THAN", "EN", "Value Equal Less Than"));
            _translations.Add(new ObjTranslation("VALUE_EQUAL", "EN", "Value Equal"));
            _translations.Add(new ObjTranslation("CLOSE_PRICE", "EN", "Close Price"));
            _translations.Add(new ObjTranslation("OPEN_PRICE", "EN", "Open Price"));
            _translations.Add(new ObjTranslation("HIGH_PRICE", "EN", "High Price"));
            _translations.Add(new ObjTranslation("LOW_PRICE", "EN", "Low Price"));
            _translations.Add(new ObjTranslation("MEDIAN_PRICE", "EN", "Median Price"));
            _translations.Add(new ObjTranslation("TYPICAL_PRICE", "EN", "Typical Price"));
            _translations.Add(new ObjTranslation("WEIGHTED_CLOSE", "EN", "Weighted Close"));
        }

        /// <summary>
        /// Walks the whole list without stopping at a match, so if an id and language pair were
        /// added twice, the later entry's text is returned.
        /// </summary>
        public string GetTranslation(string id)
        {
            // Returned unchanged when nothing matches, for example for an unknown id or when Load
            // has not yet run.
            string text = "";
            for (int i = 0; i < _translations.Count; i++)
            {
                // Both tests are exact, case-sensitive string comparisons. With the language
                // setting EN, TRAILING_STOP returns Trailing Stop; with any other code, including
                // en, it returns an empty string.
                if (_translations[i].id == id && _translations[i].language == _model.settings.language)
                {
                    text = _translations[i].text;
                }
            }

            return text;
        }
    }
}
