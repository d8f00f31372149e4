/*
 * Event arguments that carry one key, set at construction and read-only afterward.
 */
using System;
using System.Net.Mail;

namespace BELLALIN.Types
{
    public class MRUEventArgs<TKey> : EventArgs
    {
        public TKey Key { get; private set; }

        public MRUEventArgs(TKey key)
        {
            Key = key;
        }
    }
}
