using System;

namespace LevelLibrary
{
    /// <summary>
    /// The key table: two ints per cell of the 90 by 90 grid. Slot 0 is the x and slot 1 the y of
    /// the linked cell, or slot 0 holds a plain number (X and , records). 0 means no link.
    /// </summary>
    [Serializable]
    public class LevelKeys
    {
        private const int Size = 90;

        // Indexed (x * Size + y) * 2 + slot.
        public int[] values = new int[Size * Size * 2];

        public LevelKeys()
        {
        }

        public int GetValue(int x, int y, int slot)
        {
            return values[(x * Size + y) * 2 + slot];
        }

        public void SetValue(int x, int y, int slot, int value)
        {
            values[(x * Size + y) * 2 + slot] = value;
        }
    }
}
