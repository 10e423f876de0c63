/*
 * Fills a strategy input's value and time series from cached price bars on a background thread.
 * Execute stores its arguments in fields and starts ProcessData. ProcessData empties the input's
 * series and calcs, then, for "TIME" inputs only, turns each bar into one price, runs it through
 * the calc chain and appends it. The caller's input object is filled in place while the thread
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperStrategyInputPopulate : HelperBase
    {
        //VARIABLES
        private ObjStrategy _strategy;
        private ObjHistorySymbol _symbol;
        private DateTime _start;
        private DateTime _end;
        private Thread _thread;
        private ObjStrategyInput _input;

        //--
        //--
        public void Execute(ObjStrategyInput input, ObjHistorySymbol symbol, DateTime start, DateTime end)
        {
            // Fields are overwritten per call, so a second Execute waits for a run still in
            // flight before changing what its thread reads.
            _thread?.Join();
            _input = input;
            _symbol = symbol;
            _start = start;
            _end = end;

            //Execute On Thread
            _thread = new Thread(() => ProcessData());
            _thread.Start();
        }

        //--
        //--
        private void ProcessData()
        {
            // Clearing first keeps a rerun from stacking values; an input whose type isn't "TIME"
            // ends with empty series.
            _input.values.Clear();
            _input.times.Clear();
            for (int i = 0; i < _input.calcs.Count; i++)
            {
                _input.calcs[i].Clear();
            }

            //TYPE: Time Based Input
            if (_input.type == "TIME")
            {
            Guid jobId = _model.cache.GetData(_symbol, TimeFrameTypes.FromIdx(_input.timeFrame), _start, _end, false);
            List<ObjTimeSeriesBar> data = _model.cache.GetJob(jobId).GetData();

            ObjCalc parentCalc = null;

            //Load Bars
            for (int t = 0; t < data.Count; t++)
                {
                    DateTime barTime = data[t].Time;
                    double value = 0;

                    //Get Price Based On Type
                    switch (_input.priceType)
                    {
                        // With High 1.3, Low 1.0 and Close 1.1, the median is 1.15, the typical
                        // price is 3.4/3 ≈ 1.1333 and the weighted close is (1.3 + 1.0 + 1.1 +
                        // 1.1) / 4 = 1.125; any other price type uses the close.
                        case "CLOSE_PRICE": value = data[t].Close; break;
                        case "OPEN_PRICE": value = data[t].Open; break;
                        case "HIGH_PRICE": value = data[t].High; break;
                        case "LOW_PRICE": value = data[t].Low; break;
                        case "MEDIAN_PRICE": value = (data[t].High + data[t].Low) / 2; break;
                        case "TYPICAL_PRICE": value = (data[t].High + data[t].Low + data[t].Close) / 3; break;
                        case "WEIGHTED_CLOSE": value = (data[t].High + data[t].Low + data[t].Close + data[t].Close) / 4; break;
                        default: value = data[t].Close; break;
                    }

                    //Loop Calcs (if they exist)
                    for (int i = 0; i < _input.calcs.Count; i++)
                    {
                        // The first calc reads the raw price along with the input's own value
                        // series, which still holds only earlier bars because the current value is
                        // appended after this loop; each later calc reads the previous calc's
                        // output and the previous calc's buffer picked by its own inputBuffer.
                        if (i == 0)
                        {
                            value = _input.calcs[i].CalcNext(value, _input.values);
                        }
                        else
                        {
                            value = _input.calcs[i].CalcNext(value, parentCalc.GetBuffer(_input.calcs[i].inputBuffer));
                        }
                        parentCalc = _input.calcs[i];
                    }
                    parentCalc = null;

                    //Set Value
                    _input.values.Add(value);

                    //Set Time
                    _input.times.Add(barTime);
                }

            }
        }
    }
}
