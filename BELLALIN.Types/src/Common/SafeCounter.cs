/*
 * Keeps a long counter that several threads can change, guarded by one lock and held within a
 * minimum and maximum bound. Every write goes through ValidateMinValue or ValidateMaxValue, which
 * replace an out-of-range value with the nearest bound and report the replacement through an
 * optional log callback. Increment, Decrement and Add return the value they stored. Clear goes
 * back to the constructor's initial value through Set, so that value is clamped the same way.
 */
using System;

namespace BELLALIN.Types.Common
{
    public class SafeCounter
    {
        private object sync_ = new object();
        private long counter_;
        /// <summary>
        /// Kept unclamped so Clear can reuse it; Set clamps it on every use.
        /// </summary>
        private long initial_;
        private long min_;
        private long max_;
        /// <summary>
        /// Optional; when null, clamping still happens but nothing is reported.
        /// </summary>
        System.Action<string> logAction_;


        public SafeCounter() : this(0, long.MinValue, long.MaxValue, null) { }

        public SafeCounter(long initialValue, long minValueAllowed = long.MinValue, long maxValueAllowed = long.MaxValue, System.Action<string> logAction = null)
        {
            initial_ = initialValue;
            min_ = minValueAllowed;
            max_ = maxValueAllowed;
            logAction_ = logAction;
            // Going through Set clamps an out-of-range start, e.g. initial 10 with max 5 starts
            // the counter at 5.
            Set(initialValue);
        }

        public long Increment()
        {
            long newVal = 0;
            lock (sync_)
            {
                // The stored value is always within bounds, so adding one can only break the upper
                // bound and only that bound is checked.
                newVal = ValidateMaxValue(counter_ + 1);
                counter_ = newVal;
            }
            return newVal;
        }

        public long Decrement()
        {
            long newVal = 0;

            lock (sync_)
            {
                newVal = ValidateMinValue(counter_ - 1);
                counter_ = newVal;
            }
            return newVal;
        }

        public long Add(long value)
        {
            long newVal = 0;
            lock (sync_)
            {
                // The sign picks the bound to check, e.g. counter 8, max 10, Add(5) gives 13,
                // which is stored as 10 and logged.
                if (value >= 0)
                {
                    newVal = ValidateMaxValue(counter_ + value);
                }
                else
                {
                    newVal = ValidateMinValue(counter_ + value);
                }
                counter_ = newVal;
            }
            return newVal;
        }

        public long Value()
        {
            lock (sync_)
            {
                return counter_;
            }
        }

        public void Clear()
        {
            Set(initial_);
        }

        public void Set(long newValue)
        {
            lock (sync_)
            {
                // An arbitrary value may lie on either side, so both bounds are applied.
                newValue = ValidateMinValue(newValue);
                newValue = ValidateMaxValue(newValue);
                counter_ = newValue;
            }
        }

        /// <summary>
        /// Returns min_ when the value is below it and otherwise the value itself; callers hold the
        /// lock, so the log callback runs while it is held.
        /// </summary>
        private long ValidateMinValue(long newValue)
        {
            long valueToUse = newValue;
            if (newValue < min_)
            {
                valueToUse = min_;
                if (logAction_ != null)
                {
                    logAction_(string.Format("value {0} < minimum allowed {1} - using minimum allowed", newValue, this.min_));
                }
            }

            return valueToUse;
        }
        private long ValidateMaxValue(long newValue)
        {
            long valueToUse = newValue;
            if (newValue > max_)
            {
                valueToUse = max_;
                if (logAction_ != null)
                {
                    logAction_(string.Format("value {0} > maximum allowed {1} - using maximum allowed", newValue, this.max_));
                }
            }

            return valueToUse;
        }

    }
}
