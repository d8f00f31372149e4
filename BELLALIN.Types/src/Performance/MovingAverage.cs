using System.Diagnostics;

namespace BELLALIN.Types.Performance
{
    /// <summary>
    /// Average over the most recent maxSamples values, kept in a ring buffer. It is not
    /// thread-safe.
    /// </summary>
    public class MovingAverage
    {
        double[] _samples;
        int _maxSamples;
        int _indexer = 0;

        Stopwatch _stopwatch;

        public double Avg { get; private set; }
        /// <summary>
        /// Has a public setter. Changing it shifts the switch from the warm-up formula to the
        /// sliding formula.
        /// </summary>
        public ulong NumOfSamples { get; set; }
        public double LastSampleMilliseconds
        {
            get
            {
                return _stopwatch.Elapsed.TotalMilliseconds;

            }
        }

        /// <summary>
        /// maxSamples must be at least 1. With zero, the first AddSample fails on the empty array.
        /// </summary>
        public MovingAverage(int maxSamples)
        {
            this._maxSamples = maxSamples;
            this._samples = new double[maxSamples];
            this._stopwatch = new Stopwatch();

        }

        public void StartTimeSample()
        {
            _stopwatch.Restart();
        }

        public void EndTimeSample()
        {
            _stopwatch.Stop();
            AddSample(LastSampleMilliseconds);
        }

        // Add a sample to the moving average
        public void AddSample(double sample)
        {

            NumOfSamples++;

            // Once the buffer is full, the sample being overwritten is removed from the average.
            // For example, with maxSamples 4 and Avg 10, dropping 8 and adding 12 gives 10 - 2 + 3
            // = 11.
            if (NumOfSamples > (ulong)_maxSamples)
            {
                // Compute average without the dropped sample. 
                double dropped = _samples[_indexer] / _maxSamples;
                double added = sample / _maxSamples;

                Avg = Avg - dropped + added;
            }
            else
            {
                // average for the first maxsamples can be computed like this
                Avg = Avg + (sample - Avg) / (long)NumOfSamples;


            }

            _samples[_indexer++] = sample;
            // Wraps the index so the oldest slot is the next one overwritten.
            if (_indexer == _maxSamples)
            {
                _indexer = 0; // wrap around
            }
        }
    }
}
