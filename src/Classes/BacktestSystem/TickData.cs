/*
 * Declares TickData, a public class with no members beyond an empty constructor.
 */
namespace DalraTra.Classes.BacktestSystem {
    public class TickData {
        public TickData() {

        }
    }
    
}
