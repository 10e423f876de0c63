/*
 * Holds one growing series of calculated values, appended by CalcNext and emptied by
 * ObjCalc.Clear.
 */
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjCalcBuffer
    {
        public List<double> buffer = new List<double>();
    }
}
