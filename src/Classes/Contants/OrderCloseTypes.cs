/*
 * Four reasons an order can close, stored as display-style strings that contain spaces, such as
 * "STOP LOSS".
 */
namespace DalraTra.Classes.Contants
{
    public class OrderCloseTypes
    {
        public const string STOP_LOSS = "STOP LOSS";
        public const string TAKE_PROFIT = "TAKE PROFIT";
        public const string MARKET_CLOSE = "MARKET CLOSE";
        public const string CLOSE_AT_STOP = "CLOSE AT STOP";
    }
}
