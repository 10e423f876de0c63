using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    /// <summary>
    /// Downloads tick days for one symbol in batches; each worker thread claims up to
    /// _daysPerThread days under the lock, posts them in one request and unpacks one zip per day.
    /// </summary>
    public class HelperTickDownload : HelperBase
    {
        //PRIVATE VARIABLES
        private List<Thread> _threads = new List<Thread>();
        private int _threadCompleteCnt;
        private int _threadCnt = -1;
        private int _daysPerThread = 30;
        private ObjHistorySymbol _symbol;
        private DateTime _currentDate;
        private DateTime _startDate;
        private DateTime _endDate;
        private long _bytesDownloaded;
        private long _startTime;


        //--
        //--
        public void Execute(int threads, ObjHistorySymbol symbol, DateTime startDate, DateTime endDate, bool threaded = true)
        {
            //Check That Thread Count is Okay
            if (_model.license.identifier.Length != 36)
            {
                // These per-licence settings decide the batch size; the thread count set here is
                // replaced by the threads argument just below.
                _daysPerThread = 1;
                _threadCnt = 1;
            }
            else
            {
                _threadCnt = 2;
                _daysPerThread = 10;
            }
            // The caller's count is what ThreadComplete waits for, so it must equal the number of
            // threads started (or 1 when not threaded).
            _threadCnt = threads;
            _symbol = symbol;
            _startDate = startDate;
            _endDate = endDate;

            _symbol.ResetDownloaded();

            //Default Vars
            _currentDate = new DateTime(_startDate.Ticks);
            // Start of the whole run, used for throughput over all threads; each batch keeps its
            // own startTime.
            _startTime = TimeUtils.ToUnixTime(DateTime.Now);
            _bytesDownloaded = 0;
            symbol.downloading = true;

            //Download Synchronus
            if (threaded)
            {
                //Start Threads
                for (int i = 0; i < threads; i++)
                {
                    Thread t = new Thread(() => DownloadData());
                    _threads.Add(t);
                    t.Start();
                }
            }
            else
            {
                // Runs on the caller's thread and blocks until all dates are done, then reports
                // completion through the same path as a worker.
                DownloadData();
            }
        }

        //--
        //--
        private void DownloadData()
        {
           string url = "https://tickdata.example/dukascopy/download.php";
           string key = "YOUR_DOWNLOAD_KEY";
           string symbol = _symbol.name;
           string year;
           string month;
           string day;
           string dir;
           List<string> dirs = new List<string>();
           int fileLen;
           int pos;
           int i;
           uint crc;
           bool dirExists;
           int cnt = 0;
           string dates = "";
           string crcs = "";
           string date;

            //LOOP: Date Range, Threaded So Cannot Access Dates Directly Inside Loop
            while (_currentDate <= _endDate)
            {
                //Return If Want To Exit
                if (_model.exit == true)
                {
                    return;
                }

                // Per-batch state is reset each pass; only _currentDate is shared, and it is only
                // moved inside the lock.
                dirs.Clear();
                dates = "";
                crcs = "";
                date = "";
                cnt = 0;

                //LOCK: Prevent Other Thread From Accessing
                lock (_lock)
                {
                    //LOOP: Number of Days Per Thread
                    while (cnt < _daysPerThread)
                    {
                        //Skip To Next In List
                        if (_currentDate > _endDate)
                        {
                            // Another thread may have taken the last dates while this one waited
                            // for the lock.
                            break;
                        }

                        //Get Current Info
                        year = _currentDate.Year.ToString();
                        month = _currentDate.Month.ToString().PadLeft(2, '0');
                        day = _currentDate.Day.ToString().PadLeft(2, '0');

                        // One folder per day: dataFolder\history\SYMBOL\YYYY\MM\DD, with month and
                        // day padded to two digits.
                        dir = _model.settings.dataFolder + @"\history\" + symbol + @"\" + year + @"\" + month + @"\" + day;

                        crc = 0;
                        dirExists = true;

                        //Has Directory Been Setup?
                        if (Directory.Exists(dir) == true)
                        {
                            //Zip in Place Delete, If It Exists We Are Trying To Redownload From Previous Attempt
                            if (File.Exists(dir + @"\tmp.zip") == true)
                            {
                                // A leftover tmp.zip means an earlier unpack did not finish, so it
                                // is removed before the folder is checked.
                                File.Delete(dir + @"\tmp.zip");
                            }

                            //File Content Exists Already, Compare With Local
                            if (Directory.GetFiles(dir).Length > 0)
                            {
                                //File Exists Yet, Skip Tick Checksum Calculation
                                if (File.Exists(dir + @"\23h_ticks") == true)
                                {
                                    // The last hour file is present, so the day counts as complete
                                    // and is not requested.
                                    dirExists = false;
                                }
                                else
                                {
                                    //Folder Exists, And All Files Are There, Check CRC, If We Already Have The File Then No Need To Download It
                                    crc = FileUtils.CRC32Folder(dir);
                                }
                            }
                        }

                        //Directory Doesnt Exist, Potentially Locked By Other Process Too
                        if (dirExists == true)
                        {
                            //Store List Of Folders To Download
                            dirs.Add(dir);
                            // Only requested days count toward the batch, so skipped days do not
                            // use up a slot.
                            cnt++;

                            //Add Current Date To Post
                            date = year + @"-" + month + @"-" + day;
                            if (crcs.Length != 0)
                            {
                                crcs += @",";
                            }
                            // crcs and dates stay in step: the nth CRC matches the nth date and
                            // the nth entry of dirs.
                            crcs += crc.ToString();

                            if (dates.Length != 0)
                            {
                                dates += @",";
                            }
                            dates += date;
                        }

                        //Incremeent date by one day
                        _currentDate = _currentDate.AddDays(1);

                        //If Date On Saturday, Skip Another Day To Include Weekend
                        if (_currentDate.DayOfWeek == DayOfWeek.Saturday)
                        {
                            // Landing on Saturday jumps to Sunday, so Saturdays are never
                            // requested.
                            _currentDate = _currentDate.AddDays(1);
                        }

                        //Skip To Next In List
                        if (_currentDate > _endDate)
                        {
                            break;
                        }
                    }
                }

                //No More Dates To Download
                if (dates == "")
                {
                    // An empty batch means every remaining day was skipped or taken, so this
                    // worker stops.
                    break;
                }

                //Get Content
                NameValueCollection data = new NameValueCollection();
                data.Add("key", key);
                // Only the last date of the batch goes in this field; the full list is in dates.
                data.Add("date", date);
                data.Add("dates", dates);
                data.Add("crcs", crcs);
                data.Add("symbol", symbol);
                data.Add("identifier", _model.license.identifier);

                //Decompress
                long fileSize = 0;
                long startTime = TimeUtils.ToUnixTime(DateTime.Now);
                byte[] output = null;
                bool downloaded = false;

                // WebClient is not shared between threads; each batch makes its own.
                using (WebClient client = new WebClient())
                {
                    //Authorization
                    string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes("dukascopy" + ":" + "YOUR_DOWNLOAD_PASSWORD"));
                    client.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", credentials);

                    //Keep Trying Download Until We Succeed
                    while (downloaded == false)
                    {
                        try
                        {
                            //Download
                            output = client.UploadValues(url, data);

                            //Folder Doesnt Already Have This Data, Write It
                            downloaded = true;
                        }
                        catch (WebException e)
                        {
                            // Retries on network errors with a 5 second wait until the
                            // application exits; only a non-network exception ends the loop.
                            Thread.Sleep(5000);
                            if (_model.exit == true)
                            {
                                return;
                            }
                        }
                    }
                }

                //Debug Diagnostics
                long duration2 = TimeUtils.ToUnixTime(DateTime.Now) - startTime;
                Console.WriteLine("DOWNLOAD TIME: " + _symbol.name + " " + cnt + " Days in " + duration2 + " Secs");

                //Got Data
                if (output.Length > 0)
                {
                    //Convert Byte Array To String
                    string reply = BinaryUtils.BytesToString(output);
                    string header = "";

                    //Get Header Length
                    for (pos = 0; pos < reply.Length; pos++)
                    {
                        // The reply starts with comma-separated sizes ended by '|', one per
                        // requested day; the zips follow back to back in the same order.
                        if (reply.Substring(pos, 1) == "|")
                        {
                            break;
                        }
                        header += reply.Substring(pos, 1);
                    }

                    string[] sizes = header.Split(',');
                    // Example: header "1200,0,900|" is 10 chars, so the first zip starts at byte
                    // 11.
                    int dataPos = header.Length + 1;

                    //UNZIP FILES
                    //**********************
                    //**********************
                    for (pos = 0; pos < sizes.Length && pos < dirs.Count; pos++)
                    {
                        // A size of 0 or 1 means no file for that day; dataPos does not move, as
                        // such entries take no bytes.
                        fileLen = ConvertUtils.StringToInt(sizes[pos]);

                        //Size Runs Past End Of Response
                        if (fileLen > 1 && fileLen > output.Length - dataPos)
                        {
                            // Stops at the first size that would run past the reply, leaving that
                            // day and later ones in the batch as they were.
                            break;
                        }

                        if (fileLen > 1)
                        {
                            //Isolate Data For File
                            byte[] zipData = new byte[fileLen];
                            for (i = 0; i < fileLen; i++)
                            {
                                zipData[i] = output[(i + dataPos)];
                            }

                            //Increment Position
                            dataPos += fileLen;

                            //Create Dir In Case There Are No Files To Diff Against
                            Directory.CreateDirectory(dirs[pos]);

                            //Download File To Tmp In Dir
                            File.WriteAllBytes(dirs[pos] + @"\tmp.zip", zipData);

                            //File Downloaded
                            if (File.Exists(dirs[pos] + @"\tmp.zip") == true)
                            {
                                //Delete Dukascopy Tick Files
                                FileUtils.DeleteFile(dirs[pos] + @"\00h_ticks");
                                // The old hour files go before unpacking, as ExtractToDirectory
                                // fails when a target file already exists.
                                FileUtils.DeleteFile(dirs[pos] + @"\01h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\02h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\03h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\04h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\05h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\06h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\07h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\08h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\09h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\10h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\11h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\12h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\13h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\14h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\15h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\16h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\17h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\18h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\19h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\20h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\21h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\22h_ticks");
                                FileUtils.DeleteFile(dirs[pos] + @"\23h_ticks");

                                //Unzip Downloaded File
                                System.IO.Compression.ZipFile.ExtractToDirectory(dirs[pos] + @"\tmp.zip", dirs[pos]);

                                //Delete tmp zip file
                                File.Delete(dirs[pos] + @"\tmp.zip");

                                // fileSize is the unpacked size on disk, not the bytes received.
                                fileSize += FileUtils.FolderFilesSize(dirs[pos]);
                            }
                        }
                    }
                }

                //Diagnostics
                lock (_lock)
                {
                    long duration = TimeUtils.ToUnixTime(DateTime.Now) - _startTime;
                    double vol;

                    if (duration > 0)
                    {
                        // _bytesDownloaded is never raised, so vol is always 0 and is not used
                        // after.
                        vol = (_bytesDownloaded / (double)1024 / 1024) / duration;
                    }

                    //DOWNLOADED +=
                    // The range counts its end day too, so a one-day download does not divide by zero.
                    double percent = Math.Min(100, (100.0 / (_endDate.AddDays(1).Ticks - _startDate.Ticks)) * (_currentDate.Ticks - _startDate.Ticks));
                    _symbol.UpdateDownloaded(fileSize, percent);

                    Progress(Math.Round(percent), "");

                    // Held while sleeping so progress updates from threads are spaced out.
                    Thread.Sleep(10);
                }
            }

            //LOCK: Prevent Other Thread From Accessing
            lock (_lock)
            {
                // The count is not raised until ThreadComplete, so this matches only the last
                // thread to finish.
                if (_threadCompleteCnt == (_threadCnt - 1))
                {
                    _symbol.status = "DOWNLOAD COMPLETE";
                }

                Progress(100, "");

                // Inside the lock, so the count is raised and checked by one thread at a time.
                ThreadComplete();
            }
        }

        //--
        //--
        private void ThreadComplete()
        {
            //Update Complete Count
            _threadCompleteCnt++;

            //All Threads Complete
            if (_threadCompleteCnt == _threadCnt)
            {
                //Clear Threads
                for (int i = 0; i < _threads.Count; i++)
                {
                    // Clearing the list only drops references; the threads have already left
                    // DownloadData.
                    _threads[i] = null;
                }
                _threads.Clear();

                //Delete Tmp File
                _symbol.downloading = false;

                //Load The Downloaded Data Into Memory
                _model.history.InitialiseSymbol(_symbol);
                
                //Complete
                Complete();
            }
        }
    }
}
