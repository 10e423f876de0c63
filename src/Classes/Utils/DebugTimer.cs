/*
 * Sums elapsed time per named segment using one shared Stopwatch and reports the totals as text.
 * Each StopSegment adds the time since the last restart to its name and then restarts the watch,
 * so segments measured one after another follow each other with no gap.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DalraTra.Classes.Utils
{
    public class DebugTimer
    {
        private readonly Dictionary<string, System.TimeSpan> _segmentTimes = new Dictionary<string, System.TimeSpan>();
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private System.TimeSpan _totalElapsed = System.TimeSpan.Zero;

        public void Start()
        {
            _stopwatch.Restart();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        public void StartSegment(string segmentName)
        {
            _stopwatch.Stop();
            _stopwatch.Restart();
        }

        public void StopSegment(string segmentName)
        {
            _stopwatch.Stop();
            // A missing name yields TimeSpan.Zero, so repeated segments add up: 5 ms and then 3 ms
            // under one name report 8 ms.
            _segmentTimes.TryGetValue(segmentName, out TimeSpan elapsed);
            _segmentTimes[segmentName] = elapsed + _stopwatch.Elapsed;
            _stopwatch.Restart();
        }

        public override string ToString()
        {
            List<string> timerOutput = new List<string>();
            foreach (var segment in _segmentTimes)
            {
                timerOutput.Add($"{segment.Key}: {segment.Value.TotalMilliseconds}ms");
            }
            return string.Join(", ", timerOutput);
        }
    }
}
