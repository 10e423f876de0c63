using System;
using System.Collections.Generic;
using System.IO;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers.ValueObjects
{
    public class ExportMT4Item
    {

        //PUBLIC VARAIBLES
        public int timeFrame;
        /// <summary>
        /// Time frame used for sub-bars in modes 1 and 2; it equals timeFrame in mode 0, or when
        /// the switch in the constructor has no case for the time frame.
        /// </summary>
        public int timeFrameSym;
        /// <summary>
        /// Multiplying by 60 treats the time frame as minutes: a timeFrame of 60 gives 3600
        /// seconds, and symPeriodSeconds is worked out the same way from timeFrameSym.
        /// </summary>
        public int periodSeconds;
        public int symPeriodSeconds;

        //PRIVATE VARIABLES
        private Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// Written into the 128-byte server field of the FXT header.
        /// </summary>
        private string _server = "";

        private string _filename;
        /// <summary>
        /// Null after CloseFile, and also when opening the FXT file failed, in which case _bw is
        /// never created.
        /// </summary>
        private FileStream _fs;
        private BinaryWriter _bw;

        private string _filenameHst;
        /// <summary>
        /// One stream and one writer for each HST folder that opened, added in the same order, so
        /// index i in _fsHst and _bwHst refers to the same file.
        /// </summary>
        private List<FileStream> _fsHst;
        private List<BinaryWriter> _bwHst;

        private string _historyFolder;
        private ObjHistorySymbol _symbol;

        public int bars = 0;
        /// <summary>
        /// Open time of the bar the next record belongs to. The caller sets this and the other
        /// last* fields, and the class only reads them, except lastVolume, which WriteBar raises to
        /// 1 when it is zero.
        /// </summary>
        public long lastBarTime = 0;
        public long lastBarTimeSym = 0;
		public double lastOpen = 0;
		public double lastLow = 0;
		public double lastHigh = 0;
		public double lastClose = 0;
		public long lastVolume = 0;
        /// <summary>
        /// Tick volume used by WriteTick, which raises it to 1 when it is zero, so no tick record
        /// carries a zero volume.
        /// </summary>
        public long curVolume = 0;
        /// <summary>
        /// Complete patches both into the FXT header's fromDate and toDate as uint; endTickTime
        /// also stamps each tick record and the two HST header slots.
        /// </summary>
        public long startTickTime = 0;
        public long endTickTime = 0;

        private bool _exportHst;
        private List<string> _hstFolder;
        private double _tickValue;
        /// <summary>
        /// Set by the constructor when any file fails to open; in that case no header was written.
        /// </summary>
        public bool exportFailed = false;
        /// <summary>
        /// 0 writes every tick; 1 writes the first, low and high ticks of each sub-bar; 2 writes
        /// only each sub-bar's first tick.
        /// </summary>
        private int _mode = 0;
        /// <summary>
        /// Counts WriteBar calls; Complete stores the count as the FXT bar count and as toBar.
        /// </summary>
        private int _barCnt;

        /// <summary>
        /// Copy of the tick with the highest close in the current sub-bar; 0 means none has been
        /// seen, so the first tick WriteTick sees always fills it.
        /// </summary>
        private double _symHigh = 0;
        private double _symHighO = 0;
        private double _symHighH = 0;
        private double _symHighL = 0;
        private double _symHighC = 0;
        private long _symHighTime = 0;
        private long _symHighBarTime = 0;

        /// <summary>
        /// Copy of the tick with the lowest close in the current sub-bar, with the same
        /// zero-means-empty rule as the high.
        /// </summary>
        private double _symLow = 0;
        private double _symLowO = 0;
        private double _symLowH = 0;
        private double _symLowL = 0;
        private double _symLowC = 0;
        private long _symLowTime = 0;
        private long _symLowBarTime = 0;

        /// <summary>
        /// First tick of the current sub-bar; a close of 0 here counts as not yet set.
        /// </summary>
        private double _symFirstTick = 0;
        private double _symFirstTickO = 0;
        private double _symFirstTickH = 0;
        private double _symFirstTickL = 0;
        private double _symFirstTickC = 0;
        private long _symFirstTickTime = 0;
        private long _symFirstTickBarTime = 0;

        /// <summary>
        /// Summed tick volume of the current sub-bar, cleared by WriteSymBarTicks.
        /// </summary>
        private long _symVolume = 0;

        //CONTRUCTOR
        public ExportMT4Item(ObjHistorySymbol symbol, int timeFrame, string historyFolder, bool exportHst, List<string> hstFolder, string server, double tickValue, int mode)
        {
            _mode = mode;

            this.timeFrame = timeFrame;
            periodSeconds = timeFrame * 60;

            symPeriodSeconds = periodSeconds;
            timeFrameSym = this.timeFrame;

            // Modes above 0 step down one time frame for sub-bars: H1 uses M30 and D1 uses H4,
            // while M1 maps to itself.
            if (_mode > 0)
            {
                int symTF = this.timeFrame;
                switch (this.timeFrame)
                {
                    case TimeFrameTypes.M1: symTF = TimeFrameTypes.M1; break;
                    case TimeFrameTypes.M5: symTF = TimeFrameTypes.M1; break;
                    case TimeFrameTypes.M15: symTF = TimeFrameTypes.M5; break;
                    case TimeFrameTypes.M30: symTF = TimeFrameTypes.M15; break;
                    case TimeFrameTypes.H1: symTF = TimeFrameTypes.M30; break;
                    case TimeFrameTypes.H4: symTF = TimeFrameTypes.H1; break;
                    case TimeFrameTypes.D1: symTF = TimeFrameTypes.H4; break;
                    case TimeFrameTypes.W1: symTF = TimeFrameTypes.D1; break;
                    case TimeFrameTypes.MN: symTF = TimeFrameTypes.W1; break;
                }

                timeFrameSym = symTF;
                symPeriodSeconds = symTF * 60;
            }

            _historyFolder = historyFolder;
            _symbol = symbol;
            _exportHst = exportHst;
            _hstFolder = hstFolder;
            _server = server;
            _tickValue = tickValue;

            _fsHst = new List<FileStream>();
            _bwHst = new List<BinaryWriter>();

            //Open Fxt File
            if (OpenFile() == false)
            {
                // Returning here skips both headers, so any files that did open are left without
                // header bytes.
                exportFailed = true;
                return;
            }

            //Write FXT Header
            WriteHeader();

            //Write HST Header
            WriteHeaderHst();
        }

        //--
        //--
        private bool OpenFile()
        {
            bool failed = false;

            // A name of EURUSD with timeFrame 60 and mode 1 gives "EURUSD60_1.fxt"; a non-empty
            // nameMapping replaces the name.
            _filename = (_symbol.nameMapping != "" ? _symbol.nameMapping : _symbol.name) + timeFrame + @"_" + _mode + ".fxt";
            if (File.Exists(_historyFolder + @"\" + _filename) == true)
            {
                try
                {
                    // Complete marks the file read-only, so the attribute is reset first to let
                    // the delete go through; a failure here is ignored and the delete is still
                    // tried.
                    File.SetAttributes(_historyFolder + @"\" + _filename, FileAttributes.Normal);
                }
                catch (Exception e)
                {

                }

                GeneralUtils.DeleteFile(_historyFolder + @"\" + _filename);
            }

            //Open FXT File For Writing
            try
            {
                // File.OpenWrite doesn't truncate an existing file, so starting from an empty file
                // depends on the delete above.
                _fs = File.OpenWrite(_historyFolder + @"\" + _filename);
            }
            catch (Exception e)
            {
                failed = true;
            }
            if (_fs != null)
            {
                _bw = new BinaryWriter(_fs);
            }

            //Export HST Files
            if (_exportHst == true)
            {
                // The HST name has no mode suffix, for example "EURUSD60.hst", and the same name
                // is used in every folder.
                _filenameHst = (_symbol.nameMapping != "" ? _symbol.nameMapping : _symbol.name) + timeFrame + @".hst";
                for (int i = 0; i < _hstFolder.Count; i++)
                {
                    if (File.Exists(_hstFolder[i] + @"\" + _filenameHst) == true)
                    {
                        try
                        {
                            File.SetAttributes(_hstFolder[i] + @"\" + _filenameHst, FileAttributes.Normal);
                        }
                        catch (Exception e)
                        {

                        }

                        GeneralUtils.DeleteFile(_hstFolder[i] + @"\" + _filenameHst);
                    }

                    //Open HST File For Writing
                    try
                    {
                        FileStream fs = File.OpenWrite(_hstFolder[i] + @"\" + _filenameHst);
                        _fsHst.Add(fs);
                        _bwHst.Add(new BinaryWriter(_fsHst[(_fsHst.Count - 1)]));
                    }
                    catch (Exception e)
                    {
                        // A failure in any one folder marks the whole open as failed, but the
                        // remaining folders are still tried.
                        failed = true;
                    }
                }
            }

            return !failed;
        }

        //--
        //--
        public void Complete()
        {
            //FXT FILE
            //****************
            _bw.Seek(216, SeekOrigin.Begin);
            _bw.Write(_barCnt);
            _bw.Write((uint)startTickTime);
            _bw.Write((uint)endTickTime);

            // Offset 440 is where WriteHeader put fromBar; fromBar becomes 1 and toBar becomes the
            // bar count.
            _bw.Seek(440, SeekOrigin.Begin);
            _bw.Write(1);
            _bw.Write(_barCnt);

            if (_exportHst == true)
            {
                for (int i = 0; i < _bwHst.Count; i++)
                {
                    //FMT HST FILE
                    //****************
                    _bwHst[i].Seek(88, SeekOrigin.Begin);
                    _bwHst[i].Write((int)endTickTime);
                    _bwHst[i].Write((int)endTickTime);
                }
            }

            //CLOSE FILE
            CloseFile();

            //SET FILE AS READ ONLY
            File.SetAttributes(_historyFolder + @"\" + _filename, FileAttributes.ReadOnly);
        }

        //--
        //--
        public void CloseFile()
        {
            //Close File
            _bw.Close();
            _bw = null;
            // Closing a BinaryWriter also closes the stream under it, and closing a FileStream a
            // second time is allowed.
            _fs.Close();
            _fs = null;

            //Close HST Files
            if (_exportHst == true)
            {
                for (int i = 0; i < _bwHst.Count; i++)
                {
                    _bwHst[i].Close();
                    _bwHst[i] = null;

                    _fsHst[i].Close();
                    _fsHst[i] = null;
                }

                _bwHst.Clear();
                _fsHst.Clear();
            }
        }

        //--
        //--
        public void WriteTick()
        {
            if (curVolume == 0)
            {
                curVolume = 1;
            }

            // A mode 0 record is 56 bytes: an 8-byte bar time, four 8-byte prices, then the
            // volume, a zero, the tick time and the flag 3 as 4-byte ints.
            if (_mode == 0)
            {
                _bw.Write(lastBarTime);
                _bw.Write(lastOpen);
                _bw.Write(lastHigh);
                _bw.Write(lastLow);
                _bw.Write(lastClose);
                _bw.Write((int)curVolume);
                _bw.Write((int)0);
                _bw.Write((int)endTickTime);
                _bw.Write((int)0x0003);
            }
            else
            {
                //Update Vol
                _symVolume = _symVolume + curVolume;

                //Set High
                if (lastClose > _symHigh || _symHigh == 0)
                {
                    // The high and the low are judged by close, and each keeps the whole OHLC plus
                    // both times, so WriteSymBarTicks can write it out as a full record.
                    _symHigh = lastClose;
                    _symHighO = lastOpen;
                    _symHighH = lastHigh;
                    _symHighL = lastLow;
                    _symHighC = lastClose;
                    _symHighTime = endTickTime;
                    _symHighBarTime = lastBarTime;
                }

                //Set Low
                if (lastClose < _symLow || _symLow == 0)
                {
                    _symLow = lastClose;
                    _symLowO = lastOpen;
                    _symLowH = lastHigh;
                    _symLowL = lastLow;
                    _symLowC = lastClose;
                    _symLowTime = endTickTime;
                    _symLowBarTime = lastBarTime;
                }

                //Set First Tick
                if (_symFirstTick == 0)
                {
                    // Only the first tick after a reset sets this, because a nonzero _symFirstTick
                    // blocks later ticks.
                    _symFirstTick = lastClose;
                    _symFirstTickO = lastOpen;
                    _symFirstTickH = lastHigh;
                    _symFirstTickL = lastLow;
                    _symFirstTickC = lastClose;
                    _symFirstTickTime = endTickTime;
                    _symFirstTickBarTime = lastBarTime;
                }
            }
        }

        //--
        //--
        public void WriteSymBarTicks()
        {
            //OHLC
            if (_mode == 1)
            {
                //Reduce Volume
                _symVolume = _symVolume / 3;
                // Volume is divided by 3 with integer division and floored at 1: 10 gives 3, and 2
                // gives 0 and then 1. Each of the up to three records written below carries this
                // same value.
                if (_symVolume <= 0)
                {
                    _symVolume = 1;
                }

                //If _symFirstTickTime != 0 then There is at least 1 Value for Bar
                if (_symFirstTickTime != 0)
                {
                    //Write Sym Min Bar
                    _bw.Write(_symFirstTickBarTime);
                    // Uses the same 56-byte record layout as a mode 0 tick in WriteTick.
                    _bw.Write(_symFirstTickO);
                    _bw.Write(_symFirstTickH);
                    _bw.Write(_symFirstTickL);
                    _bw.Write(_symFirstTickC);
                    _bw.Write((int)_symVolume);
                    _bw.Write((int)0);
                    _bw.Write((int)_symFirstTickTime);
                    _bw.Write((int)0x0003);

                    //If Low Tick Before High, Write First
                    if (_symLowTime != 0 && _symHighTime != 0)
                    {
                        //Low First
                        if (_symLowTime < _symHighTime)
                        {
                            //If Low Tick Is Different From First, Write New Tick
                            if (_symLowTime != _symFirstTickTime)
                            {
                                // The low is written before the high when it came earlier, which
                                // keeps the records in time order; a point sharing the first
                                // tick's time is skipped because that record is already written.
                                _bw.Write(_symLowBarTime);
                                _bw.Write(_symLowO);
                                _bw.Write(_symLowH);
                                _bw.Write(_symLowL);
                                _bw.Write(_symLowC);
                                _bw.Write((int)_symVolume);
                                _bw.Write((int)0);
                                _bw.Write((int)_symLowTime);
                                _bw.Write((int)0x0003);
                            }

                            //If High Tick Is Different From First, Write New Tick
                            if (_symHighTime != _symFirstTickTime)
                            {
                                _bw.Write(_symHighBarTime);
                                _bw.Write(_symHighO);
                                _bw.Write(_symHighH);
                                _bw.Write(_symHighL);
                                _bw.Write(_symHighC);
                                _bw.Write((int)_symVolume);
                                _bw.Write((int)0);
                                _bw.Write((int)_symHighTime);
                                _bw.Write((int)0x0003);
                            }
                        }
                        else
                        {
                            //If High Tick Is Different From First, Write New Tick
                            if (_symHighTime != _symFirstTickTime)
                            {
                                // This branch also runs when the low and the high share a time; if
                                // that time differs from the first tick's, both records are
                                // written with the same time.
                                _bw.Write(_symHighBarTime);
                                _bw.Write(_symHighO);
                                _bw.Write(_symHighH);
                                _bw.Write(_symHighL);
                                _bw.Write(_symHighC);
                                _bw.Write((int)_symVolume);
                                _bw.Write((int)0);
                                _bw.Write((int)_symHighTime);
                                _bw.Write((int)0x0003);
                            }

                            //If Low Tick Is Different From First, Write New Tick
                            if (_symLowTime != _symFirstTickTime)
                            {
                                _bw.Write(_symLowBarTime);
                                _bw.Write(_symLowO);
                                _bw.Write(_symLowH);
                                _bw.Write(_symLowL);
                                _bw.Write(_symLowC);
                                _bw.Write((int)_symVolume);
                                _bw.Write((int)0);
                                _bw.Write((int)_symLowTime);
                                _bw.Write((int)0x0003);
                            }
                        }
                    }
                }

                //Reset
                _symVolume = 0;
                // Zeroing the times and extremes lets the first WriteTick of the next sub-bar
                // refill them; the OHLC copies are simply overwritten then.
                _symFirstTick = 0;
                _symFirstTickTime = 0;
                _symLowTime = 0;
                _symLow = 0;
                _symHighTime = 0;
                _symHigh = 0;
            }
            else if (_mode == 2)
            {
                // A sub-bar with no ticks writes nothing, but the reset below still runs; mode 0
                // calls reach neither branch.
                if (_symFirstTickTime != 0)
                {
                    //Write Sym Tick
                    _bw.Write(_symFirstTickBarTime);
                    // Mode 2 puts the first tick's close in all four price slots and writes the
                    // sub-bar's summed volume without dividing it.
                    _bw.Write(_symFirstTick);
                    _bw.Write(_symFirstTick);
                    _bw.Write(_symFirstTick);
                    _bw.Write(_symFirstTick);
                    _bw.Write((int)_symVolume);
                    _bw.Write((int)0);
                    _bw.Write((int)_symFirstTickTime);
                    _bw.Write((int)0x0003);
                }

                //Reset
                _symVolume = 0;
                _symFirstTick = 0;
                _symFirstTickTime = 0;
                _symLowTime = 0;
                _symLow = 0;
                _symHighTime = 0;
                _symHigh = 0;
            }
        }

        //--
        //--
        public void WriteBar()
        {
            // Counted even when HST export is off, because Complete needs the count for the FXT
            // header.
            _barCnt++;

            //Export History Files
            if (_exportHst == true)
            {
                if (lastVolume == 0)
                {
                    // This changes lastVolume itself, so the caller sees 1 afterwards.
                    lastVolume = 1;
                }

                for (int i = 0; i < _bwHst.Count; i++)
                {
                    // A 60-byte HST record: an 8-byte time, four 8-byte prices, an 8-byte volume,
                    // a 4-byte zero, then the volume again as 8 bytes.
                    _bwHst[i].Write(lastBarTime);
                    _bwHst[i].Write(lastOpen);
                    _bwHst[i].Write(lastHigh);
                    _bwHst[i].Write(lastLow);
                    _bwHst[i].Write(lastClose);
                    _bwHst[i].Write(lastVolume);
                    _bwHst[i].Write((int)0);
                    _bwHst[i].Write(lastVolume);
                }
            }
        }

        //--
        //--
        private void WriteHeaderHst()
        {
            //Export History Files
            if (_exportHst == true)
            {
                // Builds a version 401 header of 148 bytes when digits is 4 bytes: 4 + 64 + 12 +
                // time frame + digits + two zero ints + 13 zero ints. Complete patches the two
                // zero ints at offset 88.
                int version = 401;
                string copy = "(C)opyright 2003, MetaQuotes Software Corp.";

                for (int i = 0; i < _bwHst.Count; i++)
                {
                    _bwHst[i].Write(version);
                    _bwHst[i].Write(BinaryUtils.StringToBytes(copy, 64));
                    _bwHst[i].Write(BinaryUtils.StringToBytes((_symbol.nameMapping != "" ? _symbol.nameMapping : _symbol.name), 12));
                    _bwHst[i].Write(timeFrame);
                    _bwHst[i].Write(_symbol.digits);
                    _bwHst[i].Write((int)0);
                    _bwHst[i].Write((int)0);

                    for (int x = 0; x < 13; x++)
                    {
                        _bwHst[i].Write((int)0);
                    }
                }
            }
        }

        //--
        //--
        private void WriteHeader()
        {
            int lotMin = 1;
            int gtcPendings = 0;
            int swapRollover3Days = 3;
            int leverage = 500;
            // The currency defaults to the first three characters, so "EURUSD" gives "EUR"; a name
            // shorter than three characters makes Substring throw.
            string currency = _symbol.name.Substring(0, 3);
            double marginDivider = 1.0;

            if (currency == "XAU" || currency == "XAG")
            {
                // For names starting with XAU or XAG the currency is the next three characters, so
                // "XAUUSD" gives "USD"; this needs at least six characters.
                currency = _symbol.name.Substring(3, 3);
            }
            // Names longer than six characters also change the GTC pendings, swap rollover day and
            // margin divider; this check runs after the metals one and overrides it.
            if (_symbol.name.Length > 6)
            {
                // A nine-character name such as "ABCDEFGHI" gives "GHI".
                currency = _symbol.name.Substring((_symbol.name.Length - 3), 3);
                gtcPendings = 1;
                swapRollover3Days = 5;
                marginDivider = 200.0;
            }

            int version = 405;
            string copyright = "Copyright 2000-2021, MetaQuotes Ltd.";
            int mode = _mode;
            // barCount, fromDate and toDate are written as 0 here, and Complete patches them later
            // in bytes 216 to 227.
            int barCount = 0;
            uint fromDate = 0;
            uint toDate = 0;
            double modelQuality = 99.9;
            int totalTicks = 0;

            // Modes 1 and 2 use a lower model quality and set gtcPendings to 1 for every
            // symbol.
            if (mode > 0)
            {
                // Mode 0 keeps a model quality of 99.9.
                modelQuality = 50.0;
                gtcPendings = 1;
            }

            int spread = 1;
            int lotMax = 20000;
            int lotStep = 1;
            int stopsLevel = 0;
            double tickValue = _tickValue;
            int swapEnable = 1;
            double swapLong = 0.0;
            double swapShort = 0.0;
            int freeMarginMode = 0x0001;
            int marginStopout = 50;
            int marginStopoutMode = 0;
            double marginInitial = _symbol.lotSize;
            double marginMaintenance = 0.0;
            double marginHedged = 0.0;
            double commissionBase = 0.0;
            int commissionType = 1;
            int commissionLots = 0;
            int fromBar = 0;
            int toBar = 0;

            //FXT v405 structure.
            _bw.Write(version);
            _bw.Write(BinaryUtils.StringToBytes(copyright, 64));
            _bw.Write(BinaryUtils.StringToBytes(_server, 128));
            _bw.Write(BinaryUtils.StringToBytes((_symbol.nameMapping != "" ? _symbol.nameMapping : _symbol.name), 12));
            _bw.Write(timeFrame);
            _bw.Write(mode);
            _bw.Write(barCount);
            _bw.Write(fromDate);
            _bw.Write(toDate);
            _bw.Write(totalTicks);
            _bw.Write(modelQuality);
            _bw.Write(BinaryUtils.StringToBytes(currency, 12));
            _bw.Write(spread);
            _bw.Write(_symbol.digits);//Hst Base Digits
            _bw.Write((int)0);//Hst Format
            _bw.Write(_symbol.point);//Base Currency Point
            _bw.Write(lotMin);
            _bw.Write(lotMax);
            _bw.Write(lotStep);
            _bw.Write(stopsLevel);
            _bw.Write(gtcPendings);
            _bw.Write((int)0);
            _bw.Write(_symbol.lotSize);
            _bw.Write(tickValue);
            _bw.Write(_symbol.point);
            _bw.Write(_symbol.profitMode);
            _bw.Write(swapEnable);
            _bw.Write(_symbol.swapType);
            _bw.Write((int)0);
            _bw.Write(swapLong);
            _bw.Write(swapShort);
            _bw.Write(swapRollover3Days);
            _bw.Write(leverage);
            _bw.Write(freeMarginMode);
            _bw.Write(_symbol.marginCalcMode);
            _bw.Write(marginStopout);
            _bw.Write(marginStopoutMode);
            _bw.Write(marginInitial);
            _bw.Write(marginMaintenance);
            _bw.Write(marginHedged);
            _bw.Write(marginDivider);
            _bw.Write(BinaryUtils.StringToBytes(currency, 12));
            _bw.Write((int)0);//Tick Value Base Digits
            _bw.Write(commissionBase);
            _bw.Write(commissionType);
            _bw.Write(commissionLots);
            // Both start at 0 and are the two ints Complete rewrites at offset 440, the sum of the
            // widths written before them.
            _bw.Write(fromBar);
            _bw.Write(toBar);
            // The end-of-header marker 1 and the nine zero ints that follow bring the header to
            // 488 bytes; the loop below pads 240 more to reach 728.
            _bw.Write((int)0x0001);//end_of_hist_header
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);
            _bw.Write((int)0);

            //Write Unused
            for (int i = 0; i < 60; i++)
            {
                // Zero padding to the 728-byte header; changing the count moves the end of the
                // header and so where the first tick record lands.
                _bw.Write((int)0);
            }
        }
    }
}
