/*
 * Supplies the fixed catalogue of tradable instruments, each described by a code, a display name,
 * a category and seven numeric settings, covering forex majors, minors and exotics, stock indices,
 * metals, crypto and energy. The catalogue is built anew on every read of the static property, so
 * no instance of the class is needed, and no list is cached or shared between readers.
 */
using System.Collections.Generic;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Contants
{
    /// <summary>
    /// Holds no fields or instance members; the whole type is the single static read-only property
    /// below, so it is used without construction.
    /// </summary>
    public class SymbolTypes
    {
        /// <summary>
        /// Each get returns a new list, so a caller may sort, filter or remove entries without
        /// affecting any other caller. The price is that every access rebuilds all the descriptor
        /// objects, so a loop that reads this property on each pass repeats that work and should
        /// read it once into a local. Entries from two separate reads are distinct objects even
        /// when they carry the same code, so comparing them by reference never matches; compare by
        /// code instead.
        /// </summary>
        public static List<ObjSymbolDesc> symbols
        {
            // The getter takes no input and has no branches, so every call yields the same entries
            // in the same order as written here, with EURUSD first and the platinum entry last.
            // The list is not grouped by category, since indices, metals, crypto and energy rows
            // are interleaved after the forex rows, so a caller needing one category must filter
            // by it rather than rely on position.
            get
            {
                // In every row the second numeric argument is ten to the power of minus the third:
                // 0.00001 with 5, 0.0001 with 4, 0.001 with 3, 0.01 with 2. A new row must keep
                // the two in step. INDICE rows all end 1, 3, 1, and every other row ends 0, 0, 0.
                // The first numeric argument is 1 for forex, 10 for crypto, and 0.1 for indices
                // and for metal and energy rows, except silver and natural gas, which use 1. No
                // code appears twice.
                return new List<ObjSymbolDesc>
                {
                    new ObjSymbolDesc("EURUSD", "EUR/USD", SymbolCategories.FOREX_MAJOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("AUDCAD", "AUD/CAD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("AUDCHF", "AUD/CHF", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("AUDJPY", "AUD/JPY", SymbolCategories.FOREX_MINOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("AUDNZD", "AUD/NZD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("AUDUSD", "AUD/USD", SymbolCategories.FOREX_MAJOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("CADCHF", "CAD/CHF", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("CADJPY", "CAD/JPY", SymbolCategories.FOREX_MINOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("CHFJPY", "CHF/JPY", SymbolCategories.FOREX_MINOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("CHFPLN", "CHF/PLN", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("CHFSGD", "CHF/SGD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("DEUIDXEUR", "German 40 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("EURAUD", "EUR/AUD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURCAD", "EUR/CAD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURCHF", "EUR/CHF", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURDKK", "EUR/DKK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURGBP", "EUR/GBP", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURHKD", "EUR/HKD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURHUF", "EUR/HUF", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURJPY", "EUR/JPY", SymbolCategories.FOREX_MINOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURMXN", "EUR/MXN", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURNOK", "EUR/NOK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURNZD", "EUR/NZD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURPLN", "EUR/PLN", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURRUB", "EUR/RUB", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURSEK", "EUR/SEK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURSGD", "EUR/SGD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURTRY", "EUR/TRY", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("EURZAR", "EUR/ZAR", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPAUD", "GBP/AUD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPCAD", "GBP/CAD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPCHF", "GBP/CHF", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPJPY", "GBP/JPY", SymbolCategories.FOREX_MINOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPNZD", "GBP/NZD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBPUSD", "GBP/USD", SymbolCategories.FOREX_MAJOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("GBRIDXGBP", "UK 100 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("HKDJPY", "HKD/JPY", SymbolCategories.FOREX_EXOTIC, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("MXNJPY", "MXN/JPY", SymbolCategories.FOREX_EXOTIC, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("NZDCAD", "NZD/CAD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("NZDCHF", "NZD/CHF", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("NZDJPY", "NZD/JPY", SymbolCategories.FOREX_EXOTIC, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("NZDSGD", "NZD/SGD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("NZDUSD", "NZD/USD", SymbolCategories.FOREX_MINOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("SGDJPY", "SGD/JPY", SymbolCategories.FOREX_EXOTIC, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDBRL", "USD/BRL", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDCAD", "USD/CAD", SymbolCategories.FOREX_MAJOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDCHF", "USD/CHF", SymbolCategories.FOREX_MAJOR, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDCNH", "USD/CNH", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDDKK", "USD/DKK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDHKD", "USD/HKD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDHUF", "USD/HUF", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDJPY", "USD/JPY", SymbolCategories.FOREX_MAJOR, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDMXN", "USD/MXN", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDNOK", "USD/NOK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDPLN", "USD/PLN", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDRUB", "USD/RUB", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDSEK", "USD/SEK", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDSGD", "USD/SGD", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDTRY", "USD/TRY", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("USDZAR", "USD/ZAR", SymbolCategories.FOREX_EXOTIC, 1, 0.00001, 5, 100000, 0, 0, 0),
                    new ObjSymbolDesc("ZARJPY", "ZAR/JPY", SymbolCategories.FOREX_EXOTIC, 1, 0.001, 3, 100000, 0, 0, 0),
                    new ObjSymbolDesc("XAGUSD", "Silver/USD", SymbolCategories.METAL, 1, 0.001, 3, 1000, 0, 0, 0),
                    new ObjSymbolDesc("XAUUSD", "Gold/USD", SymbolCategories.METAL, 0.1, 0.01, 2, 100, 0, 0, 0),
                    new ObjSymbolDesc("BTCUSD", "Bitcoin/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("ETHUSD", "Ethereum/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("LTCUSD", "Litecoin/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("ADAUSD", "Cardano/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("AVEUSD", "Aave/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("BATUSD", "Basic Attention Token/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("BCHUSD", "Bitcoin Cash/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("CMPUSD", "Compound/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("DSHUSD", "Dashcoin/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("ENJUSD", "Enjin/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("EOSUSD", "EOS/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("LNKUSD", "Chainlink/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("MATUSD", "Polygon/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("MKRUSD", "Maker/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("TRXUSD", "TRON/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("UNIUSD", "Uniswap/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("XLMUSD", "Stellar/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("YFIUSD", "Yearn.finance/USD", SymbolCategories.CRYPTO, 10, 0.01, 2, 1, 0, 0, 0),
                    new ObjSymbolDesc("DOLLARIDXUSD", "US Dollar Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("USA30IDXUSD", "USA 30 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("USATECHIDXUSD", "USA 100 Technical Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("USSC2000IDXUSD", "US Small Cap 2000", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("USA500IDXUSD", "USA 500 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("CHIIDXUSD", "China A50 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("HKGIDXHKD", "Hong Kong 40 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("JPNIDXJPY", "Japan 225 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("AUSIDXAUD", "Australia 200 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("INDIDXUSD", "India 50 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("SGDIDXSGD", "Singapore Blue Chip Cash Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("FRAIDXEUR", "France 40 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("EUSIDXEUR", "Europe 50 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("ESPIDXEUR", "Spain 35 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("CHEIDXCHF", "Switzerland 20 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("NLDIDXEUR", "Netherlands 25 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("PLNIDXPLN", "Poland 20 Index", SymbolCategories.INDICE, 0.1, 0.01, 2, 1, 1, 3, 1),
                    new ObjSymbolDesc("BRENTCMDUSD", "Brent Oil", SymbolCategories.ENERGY, 0.1, 0.01, 2, 100, 0, 0, 0),
                    new ObjSymbolDesc("GASCMDUSD", "Natural Gas", SymbolCategories.ENERGY, 1, 0.0001, 4, 10000, 0, 0, 0),
                    new ObjSymbolDesc("LIGHTCMDUSD", "Crude Oil", SymbolCategories.ENERGY, 0.1, 0.01, 2, 100, 0, 0, 0),
                    new ObjSymbolDesc("XPDCMDUSD", "Palladium/USD", SymbolCategories.METAL, 0.1, 0.01, 2, 100, 0, 0, 0),
                    new ObjSymbolDesc("XPTCMDUSD", "Platinum/USD", SymbolCategories.METAL, 0.1, 0.01, 2, 100, 0, 0, 0)
                };

            }
        }
    }
}
