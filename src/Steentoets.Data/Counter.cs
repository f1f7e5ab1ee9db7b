/*
 * Serializable integer counter whose value is either set directly or stepped up by one.
 */
using System;

namespace Steentoets.Data
{
    [Serializable]
    internal class Counter
    {
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int GetIncremented()
        {
            // Increments before returning, so a fresh counter first yields 1.
            index++;
            return index;
        }
    }
}
