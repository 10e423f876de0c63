/*
 * Starts exports of a history symbol into the MT4 data folder, with at most one running export per
 * symbol. MT4Export resolves the data folder and the account server from the configured mt4Path
 * and builds the timeframe list from the export flags in settings. It then hands everything to a
 * new HelperExportMT4, which stays in _mt4Helpers until it reports completion. MT4HelperComplete
 * then removes every helper marked complete. A repeat request for a symbol that is still exporting
 * is ignored.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Model;

namespace DalraTra.Classes
{
    public class ExportManager
    {
        private Model.Model _model = Model.Model.GetInstance();
        private List<HelperExportMT4> _mt4Helpers = new List<HelperExportMT4>();
        public ExportManager()
        {
        }

        public void MT4Export(ObjHistorySymbol symbol, DateTime startDate, DateTime endDate, bool exportHst)
        {
            string path = GeneralUtils.GetDataPathForMT4(_model.settings.mt4Path);
            // An empty path means the data folder could not be resolved. The user is told and
            // nothing is started.
            if (path == "")
            {
                System.Windows.Forms.MessageBox.Show("Can't export history data, please make sure you have a valid MT4 installation selected and it has been run.");
                return;
            }

            // The tester history folder is always a target. The server history folder is added
            // only when exportHst is true.
            string testerHistoryPath = path + "\\tester\\history";

            string serverPath = "";
            string server = GeneralUtils.GetAccountServerMT4(_model.settings.mt4Path);

            // When exportHst is false, serverPath stays "" and the helper still receives a
            // one-element list holding that empty string.
            if (exportHst == true)
            {
                serverPath = path + "\\history\\" + server;
            }

            if (_mt4Helpers.Count > 0)
            {
                for(int i = 0; i < _mt4Helpers.Count; i++)
                {
                    if (_mt4Helpers[i].symbol == symbol)
                    {
                        //already exporting, return
                        return;
                    }
                }
            }

            // Timeframes are added in fixed order from M1 to MN, and only the enabled ones. If no
            // flag is set, the helper still runs, with an empty list.
            List<int> periods = new List<int>();
            if (_model.settings.exportM1)
            {
                periods.Add(TimeFrameTypes.M1);
            }
            if (_model.settings.exportM5)
            {
                periods.Add(TimeFrameTypes.M5);
            }
            if (_model.settings.exportM15)
            {
                periods.Add(TimeFrameTypes.M15);
            }
            if (_model.settings.exportM30)
            {
                periods.Add(TimeFrameTypes.M30);
            }
            if (_model.settings.exportH1)
            {
                periods.Add(TimeFrameTypes.H1);
            }
            if (_model.settings.exportH4)
            {
                periods.Add(TimeFrameTypes.H4);
            }
            if (_model.settings.exportD1)
            {
                periods.Add(TimeFrameTypes.D1);
            }
            if (_model.settings.exportW1)
            {
                periods.Add(TimeFrameTypes.W1);
            }
            if (_model.settings.exportMN)
            {
                periods.Add(TimeFrameTypes.MN);
            }

            HelperExportMT4 mt4Helper = new HelperExportMT4();
            mt4Helper.OnComplete += MT4HelperComplete;
            // The helper is added to the list before Execute, so it is already there to be removed
            // if OnComplete is raised before Execute returns.
            _mt4Helpers.Add(mt4Helper);
            mt4Helper.Execute(symbol, startDate, endDate, testerHistoryPath, periods, true, new List<string> { serverPath }, server, _model.settings.mt4ModelType);
        }

        private void MT4HelperComplete()
        {
            if (_mt4Helpers.Count > 0)
            {
                // Walks backwards so RemoveAt does not skip entries. It removes every helper
                // marked complete, not only the one that raised the event, and unsubscribes each
                // one first.
                for (int i = _mt4Helpers.Count - 1; i >= 0; i--)
                {
                    if (_mt4Helpers[i].complete == true)
                    {
                        _mt4Helpers[i].OnComplete -= MT4HelperComplete;
                        _mt4Helpers.RemoveAt(i);
                    }
                }
            }
        }
    }
}
