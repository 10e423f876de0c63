/*
 * Produces an expert advisor's .ini file by running the first worker terminal once. Execute stores
 * the paths, starts Initialise on a new thread and returns, so the caller waits for Complete and
 * then reads WasSuccessful. Initialise copies the advisor from the MT4 data folder into the shared
 * Experts folder, writes a launch file for a fixed short test on thread1, and runs terminal.exe
 * until it exits. It then copies the resulting ini into the settings folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using System.IO.Compression;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperMT4GenEAParamIni: HelperBase
    {
        private Thread? _thread = null;

        private string _mt4Base= "";
        private string _dataPath = "";
        private string _ea = "";

        private bool _success = false;
        public bool WasSuccessful()
        {
            return _success;
        }

        public void Execute(string ea, string mt4Base, string baseDataPath)
        {
            _ea = ea;
            _mt4Base = mt4Base;
            _dataPath = baseDataPath;
            _thread = new Thread(() => {Initialise();});
            _thread.Start();
        }

        private void Initialise()
        {
            string mt4DataPath = GeneralUtils.GetDataPathForMT4(_mt4Base);
            // An empty data path skips all the work and goes straight to Complete without setting
            // success.
            if (mt4DataPath != "")
            {
                string src = mt4DataPath + @"\MQL4\Experts\" + _ea;
                string fileName = Path.GetFileName(_ea);
                string dst = _dataPath + @"\shared\MQL4\Experts" + @"\" + fileName;
                GeneralUtils.CopyFile(src, dst);

                string thread1 = _dataPath + @"\threads\thread1";
                string thread1TesterDataPath = GeneralUtils.GetDataPathForMT4(thread1) + @"\tester";
                
                // Drops the last four characters, so "Robot.ex4" becomes "Robot"; a name shorter
                // than four characters makes Substring throw.
                fileName = fileName.Substring(0, fileName.Length - 4);
                GeneralUtils.CreateMT4Launch(thread1, thread1TesterDataPath, fileName, "EURUSD", "M5", MT4ModelTypes.CONTROL, new DateTime(2020, 2, 10), new DateTime(2020, 2, 11), new List<ObjParameter>(), 10000, 0, GeneralUtils.Trim(_model.settings.mt4Login1Server), GeneralUtils.Trim(_model.settings.mt4Login1Account), GeneralUtils.Trim(_model.settings.mt4Login1Password), "");

                var startInfo = new ProcessStartInfo
                {
                    FileName = thread1 + @"\terminal.exe",
                    Arguments = thread1 + @"\launch.ini",
                    RedirectStandardOutput = false,
                    UseShellExecute = true,
                    RedirectStandardInput = false,
                    WindowStyle = ProcessWindowStyle.Minimized,
                    CreateNoWindow = true
                };
                var p = Process.Start(startInfo);
                // Blocks this worker thread until the terminal closes, so the ini is checked only
                // after the test run has ended.
                p.WaitForExit();
                p.Dispose();



                string genIniFile = thread1TesterDataPath + @"\" + fileName + ".ini";
                // Success depends only on the tester having written <name>.ini into thread1's
                // tester folder.
                if (System.IO.File.Exists(genIniFile))
                {
                    GeneralUtils.CopyFile(genIniFile, _dataPath + @"\settings\" + fileName + ".ini");
                    _success = true;
                }
            } //end if mt4DataPath

            Complete();
        }
    } //end class
} //end namespace
