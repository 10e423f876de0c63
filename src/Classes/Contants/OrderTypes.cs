/*
 * Order direction codes BUY and SELL, as string constants.
 */
namespace DalraTra.Classes.Contants
{
    public class OrderTypes
    {
        public const string BUY = "BUY";
        public const string SELL = "SELL";
    }
}
