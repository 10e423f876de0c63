/*
 * Prepares one MT4 terminal copy per worker thread under the base data path and configures each
 * with login details. Execute resets the result and the error, then runs Initialise on a new
 * thread. Initialise creates the folder layout and copies the installation's MQL4 folder into the
 * shared area. For each thread, it wipes the old data folder, copies the base install, writes a
 * launch file and runs the terminal until an account server appears or 120 seconds pass. It then
 * replaces the thread's tester history, tester files and MQL4 folders with junctions to the shared
 * copies; errors collect in _error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using System.IO.Compression;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperMT4Initialise: HelperBase
    {
        private Thread? _thread = null;

        private string _mt4Base= "";
        private string _dataPath = "";
        private int _cpuThreads;
        /// <summary>
        /// Newline-separated messages from failed steps; the message of a caught exception is
        /// appended as well.
        /// </summary>
        private string _error = "";

        private bool _success = false;
        public bool WasSuccessful()
        {
            return _success;
        }

        public string GetError()
        {
            return _error;
        }

        public void Execute(int cpuThreads, string mt4Base, string baseDataPath)
        { 
            _success = false;
            _cpuThreads = cpuThreads;
            _mt4Base = mt4Base;
            _dataPath = baseDataPath;
            _error = "";
            // Any exception ends the run with its message appended and Complete called, so the
            // caller is still notified; success stays false.
            _thread = new Thread(() =>
            {
                try { Initialise(); }
                catch (Exception ex) { _error += ex.Message + "\n"; Complete(); }
            });
            _thread.Start();
        }

        private void Initialise()
        {
            if(!Directory.Exists(_dataPath))
            {
                Directory.CreateDirectory(_dataPath);
            }

            string mt4DataPath = GeneralUtils.GetDataPathForMT4(_mt4Base);
            string mt4Terminal = GeneralUtils.GetMT4TerminalPath();
            int goodThreads = 0;

            // Both the base install's data folder and a terminal path must be found; otherwise
            // _error is replaced by a single message and no thread is prepared.
            if (mt4DataPath != "" && mt4Terminal != "")
            {
                string threadsPath = _dataPath + @"\threads";
                if (!Directory.Exists(threadsPath))
                {
                    Directory.CreateDirectory(threadsPath);
                }
                string threadConfigsPath = _dataPath + @"\threadConfig";
                if (!Directory.Exists(threadConfigsPath))
                {
                    Directory.CreateDirectory(threadConfigsPath);
                }
                string reportsPath = _dataPath + @"\reports";
                if (!Directory.Exists(reportsPath))
                {
                    Directory.CreateDirectory(reportsPath);
                }
                string settingsPath = _dataPath + @"\settings";
                if (!Directory.Exists(settingsPath))
                {
                    Directory.CreateDirectory(settingsPath);
                }
                string threadSharedPath = _dataPath + @"\shared";
                // This shared MQL4 copy becomes the target of every thread's MQL4 junction below,
                // so all terminals see the same MQL4 content.
                GeneralUtils.CopyFolder(mt4DataPath + @"\MQL4", threadSharedPath + @"\MQL4");
                if (!Directory.Exists(threadSharedPath + @"\history"))
                {
                    Directory.CreateDirectory(threadSharedPath + @"\history");
                }
                if (!Directory.Exists(threadSharedPath + @"\files"))
                {
                    Directory.CreateDirectory(threadSharedPath + @"\files");
                }

                // Thread numbers run from 1 to cpuThreads, which matches the thread1 folder that
                // the advisor ini helper runs.
                for (int i = 1; i <= _cpuThreads; ++i)
                {
                    // An exit request returns without calling Complete or setting success.
                    if(_model.exit)
                    {
                        return;
                    }
                    // Remembers the current error length, so the check after the cleanup can tell
                    // whether this thread added an error.
                    int errorLength = _error.Length;
                    string thread = threadsPath + @"\thread" + i.ToString();
                    string threadConfig = threadConfigsPath + @"\thread" + i.ToString();

                    // Looks up the data folder that belongs to this thread's copy, if one is left
                    // from an earlier run.
                    string threadDataPath = GeneralUtils.GetDataPathForMT4(thread);
                    string threadTesterDataPath = threadDataPath + @"\tester";
                    if (!Directory.Exists(thread))
                    {
                        Directory.CreateDirectory(thread);
                    }

                    if (!Directory.Exists(thread))
                    {
                        Directory.CreateDirectory(thread);
                    }

                    if(threadDataPath != "")
                    {
                        // Deletes the old history folder first, with up to 120 tries one second
                        // apart, and checks before each try whether the folder is already gone.
                        string delPath = threadDataPath + @"\history";
                        for(int j = 0; j < 120; j++)
                        {
                            Thread.Sleep(1000);
                            if(!Directory.Exists(delPath))
                            {
                                break;
                            }
                            GeneralUtils.DeleteFilesInFolder(delPath);
                            try
                            {
                                Directory.Delete(delPath, true);
                            }
                            catch (Exception) { }
                        }
                        if (Directory.Exists(delPath))
                        {
                            _error += "Thread" + i.ToString() + " - Failed to delete history path (Check Tick Data Suite isn't enabled)\n";
                            ErrorLog.LogError("Thread" + i.ToString() + " - Failed to delete history path - " + delPath, "", "");
                        }

                        // Then deletes the whole data folder, with up to 120 tries 250 ms apart,
                        // which is about 30 seconds at most.
                        for (int j = 0; j < 120; j++)
                        {
                            Thread.Sleep(250);
                            GeneralUtils.DeleteFilesInFolder(threadDataPath);
                            try
                            {
                                Directory.Delete(threadDataPath, true);
                            }
                            catch (Exception) { }
                            if (!Directory.Exists(threadDataPath))
                            {
                                break;
                            }
                        }
                        if (Directory.Exists(threadDataPath))
                        {
                            _error += "Thread" + i.ToString() + " - Failed to delete data path (Check Tick Data Suite isn't enabled or log files open)\n";
                            ErrorLog.LogError("Thread" + i.ToString() + " - Failed to delete data path - " + threadDataPath, "", "");
                        }
                        // Cleared because the folder has been deleted; it is looked up again after
                        // the terminal has run and created it anew.
                        threadDataPath = "";
                    }

                    // A failed cleanup stops the loop, so the later threads are not prepared and
                    // success stays false.
                    if(_error.Length > errorLength)
                    {
                        break;
                    }

                    // Each thread gets its own full copy of the base installation.
                    GeneralUtils.CopyFolder(_mt4Base, thread);

                    var goodaccs = new List<int>();

                    // An account slot counts only when its account, server and password are all
                    // non-empty after trimming.
                    if (GeneralUtils.Trim(_model.settings.mt4Login1Account) != "" && GeneralUtils.Trim(_model.settings.mt4Login1Server) != "" && GeneralUtils.Trim(_model.settings.mt4Login1Password) != "")
                    {
                        goodaccs.Add(1);
                    }
                    if (GeneralUtils.Trim(_model.settings.mt4Login2Account) != "" && GeneralUtils.Trim(_model.settings.mt4Login2Server) != "" && GeneralUtils.Trim(_model.settings.mt4Login2Password) != "")
                    {
                        goodaccs.Add(2);
                    }
                    if (GeneralUtils.Trim(_model.settings.mt4Login3Account) != "" && GeneralUtils.Trim(_model.settings.mt4Login3Server) != "" && GeneralUtils.Trim(_model.settings.mt4Login3Password) != "")
                    {
                        goodaccs.Add(3);
                    }


                    string acc = GeneralUtils.Trim(_model.settings.mt4Login1Account);
                    string pass = GeneralUtils.Trim(_model.settings.mt4Login1Password);
                    string serv = GeneralUtils.Trim(_model.settings.mt4Login1Server);

                    if (goodaccs.Count > 0)
                    {
                        // Spreads the threads over the usable slots by i modulo their count. With
                        // slots 1 and 3 usable, thread 1 gets slot 3, thread 2 gets slot 1 and
                        // thread 3 gets slot 3.
                        int accountIdx = i % goodaccs.Count();
                        if (goodaccs[accountIdx] == 1)
                        {
                            acc = GeneralUtils.Trim(_model.settings.mt4Login1Account);
                            pass = GeneralUtils.Trim(_model.settings.mt4Login1Password);
                            serv = GeneralUtils.Trim(_model.settings.mt4Login1Server);
                        } else if (goodaccs[accountIdx] == 2)
                        {
                            acc = GeneralUtils.Trim(_model.settings.mt4Login2Account);
                            pass = GeneralUtils.Trim(_model.settings.mt4Login2Password);
                            serv = GeneralUtils.Trim(_model.settings.mt4Login2Server);
                        } else if (goodaccs[accountIdx] == 3)
                        {
                            acc = GeneralUtils.Trim(_model.settings.mt4Login3Account);
                            pass = GeneralUtils.Trim(_model.settings.mt4Login3Password);
                            serv = GeneralUtils.Trim(_model.settings.mt4Login3Server);
                        }
                    } else //default to account 1
                    {
                        acc = GeneralUtils.Trim(_model.settings.mt4Login1Account);
                        pass = GeneralUtils.Trim(_model.settings.mt4Login1Password);
                        serv = GeneralUtils.Trim(_model.settings.mt4Login1Server);
                    }

                    // Writes launch.ini with the chosen login and the configured balance; the test
                    // fields use the current time as both dates.
                    GeneralUtils.CreateMT4Launch(thread, threadTesterDataPath, "","EURUSD","M5", MT4ModelTypes.CONTROL,DateTime.Now, DateTime.Now, new List<ObjParameter>(), _model.settings.mt4AccountBalance, 0, serv, acc, pass, "");

                    ProcessStartInfo startInfo = new();
                    startInfo.RedirectStandardOutput = false;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardInput = false;
                    startInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    startInfo.FileName = thread + @"\terminal.exe";
                    startInfo.Arguments = thread + @"\launch.ini";

                    Process? p = null;
                    p = Process.Start(startInfo);

                    DateTime started = DateTime.Now;
                    bool finished = false;
                    // Polls every 500 ms and kills the terminal once it reports an account server,
                    // or regardless after 120 seconds. The loop then keeps polling until the
                    // process has actually exited.
                    while(!finished) 
                    {
                        Thread.Sleep(500);

                        if (!p.HasExited)
                        {
                            if(DateTime.Now > started.AddSeconds(120)) //max time to wait 120 seconds
                            {
                                ErrorLog.LogError("Initialise: Timeout 120 - " + thread, "", "");

                                try
                                {
                                    p.Kill();
                                }
                                catch (Exception) { }
                            }
                            else
                            {
                                if (GeneralUtils.GetAccountServerMT4(thread) != "")
                                {
                                    try //if server detected end MT4 process
                                    {
                                        p.Kill();
                                    }
                                    catch (Exception) { }
                                }
                            }
                            
                        } else
                        {
                            finished = true;
                        }
                    }
                    p.Dispose();

                    //Read servers/history folders after starting to create server folder and set account settings
                    threadDataPath = GeneralUtils.GetDataPathForMT4(thread);

                    if(threadDataPath != "")
                    {
                        // A thread counts as good only when its server can be read after the run;
                        // its history is then copied into its threadConfig folder.
                        if (GeneralUtils.GetAccountServerMT4(thread) != "")
                        {
                            goodThreads += 1;

                            //Set history folders
                            if (Directory.Exists(threadDataPath + @"\history"))
                            {
                                GeneralUtils.CopyFolder(threadDataPath + @"\history", threadConfig + @"\history");
                            }
                        } else //no server info
                        {
                            _error += "Thread" + i.ToString() + " - Failed to get server\n";
                            ErrorLog.LogError("Thread" + i.ToString() + " - Failed to get server", "", "");
                        }


                        
                        // Each of the three folders is replaced, unless it is already a junction,
                        // by deleting the real folder and linking it to the shared one. All
                        // threads then read and write the same tester history, tester files and
                        // MQL4 content.
                        if (!JunctionPoint.Exists(threadDataPath + @"\tester\history"))
                        {
                            if (Directory.Exists(threadDataPath + @"\tester\history"))
                            {
                                GeneralUtils.DeleteFilesInFolder(threadDataPath + @"\tester\history");
                                try
                                {
                                    Directory.Delete(threadDataPath + @"\tester\history", true);
                                }
                                catch (Exception) { }
                            }
                            JunctionPoint.Create(threadDataPath + @"\tester\history", threadSharedPath + @"\history", true);
                        }

                        if (!JunctionPoint.Exists(threadDataPath + @"\tester\files"))
                        {
                            if (Directory.Exists(threadDataPath + @"\tester\files"))
                            {
                                GeneralUtils.DeleteFilesInFolder(threadDataPath + @"\tester\files");
                                try
                                {
                                    Directory.Delete(threadDataPath + @"\tester\files", true);
                                }
                                catch (Exception) { }
                            }
                            JunctionPoint.Create(threadDataPath + @"\tester\files", threadSharedPath + @"\files", true);
                        }

                        if (!JunctionPoint.Exists(threadDataPath + @"\MQL4"))
                        {
                            if (Directory.Exists(threadDataPath + @"\MQL4"))
                            {
                                GeneralUtils.DeleteFilesInFolder(threadDataPath + @"\MQL4");
                                try
                                {
                                    Directory.Delete(threadDataPath + @"\MQL4", true);
                                }
                                catch (Exception) { }
                            }
                            JunctionPoint.Create(threadDataPath + @"\MQL4", threadSharedPath + @"\MQL4", true);
                        }
                    } else
                    {
                        _error += "Thread" + i.ToString() + " - Failed to get data path\n";
                        ErrorLog.LogError("Thread" + i.ToString() + " - Failed to get data path", "", "");
                    }

                    // Reports the share of threads handled so far: thread 2 of 4 gives 50.
                    Progress(100.0 / _cpuThreads * i, "");
                }
            } //end if mt4DataPath
            else
            {
                _error = "MT4 data folder not found, please make sure MT4 is selected and has been run.";
            }

            // Success requires every requested thread to have a readable server, so a single
            // failing thread leaves it false.
            if (goodThreads == _cpuThreads)
            {
                _success = true;
            }
            Complete();
        }
    } //end class
} //end namespace
