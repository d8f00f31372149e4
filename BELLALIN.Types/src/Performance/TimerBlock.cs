/*
 * Times a code block used with using: the constructor starts a stopwatch and reports a start
 * message through LogAction, and Dispose stops it and reports the elapsed milliseconds. Because of
 * the IsRunning check, only the first Dispose logs. A block is named by formatting blockName with
 * the arguments, or is named "Anonymous #n" from a counter that all instances share.
 */
using System;
using System.Diagnostics;

namespace BELLALIN.Types.Performance
{
    public class TimerBlock : IDisposable
    {
        // This class should be used like this:
        //
        //      {
        //          using(var t = new TimerBlock((type, message) => Console.WriteLine(message), "Testing {0}",1))
        //          {
        //              System.Threading.Thread.Sleep(1234);
        //          }
        //      }

        private readonly string _blockName;
        private readonly Stopwatch _timer;
        public Action<LogActionTypes, string> LogAction { get; set; }

        /// <summary>
        /// Static, so numbering continues across every unnamed block in the process.
        /// </summary>
        private static int _anonymousBlockCounter = 1;

        public enum LogActionTypes
        {
            TimerStart,
            TimerEnd
        }

        public TimerBlock(Action<LogActionTypes, string> logAction, string blockName = null, params object[] arguments)
        {
            this.LogAction = logAction;
            // E.g. "Testing {0}" with 1 gives "Testing 1"; two unnamed blocks get "Anonymous #1"
            // then "Anonymous #2".
            _blockName = string.IsNullOrEmpty(blockName)
                ? "Anonymous #" + _anonymousBlockCounter++
                : string.Format(blockName, arguments);

            _timer = Stopwatch.StartNew();

            LogAction(LogActionTypes.TimerStart, string.Format("TimerBlock: {0} - start.", this._blockName));
        }

        /// <summary>
        /// Keeps rising while the block runs and stays fixed after Dispose.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                if (_timer == null)
                    return 0;
                else
                    return _timer.ElapsedMilliseconds;
            }
        }

        public void Dispose()
        {
            if (_timer != null && _timer.IsRunning)
            {
                _timer.Stop();
                LogAction(LogActionTypes.TimerEnd, string.Format("TimerBlock: {0} - took |{1}| milliseconds.", this._blockName, this._timer.ElapsedMilliseconds));
            }
        }
    }

}
