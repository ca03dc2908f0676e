using System.Collections.Generic;

namespace CommonBase
{
    /// <summary>
    /// A set of whole numbers (ids or 1-based indexes) still to be handled: filled with a range or
    /// one by one (a number already held is not added again), taken out one at a time, or gone
    /// through in turn with <see cref="ShowData"/>.
    /// </summary>
    public class CDataContainer
    {
        private readonly List<int> data = new List<int>();
        private int next;

        public CDataContainer()
        {
        }

        /// <summary>A container holding first..last.</summary>
        public CDataContainer(int first, int last)
        {
            SetContainer(first, last);
        }

        /// <summary>How many numbers the container holds.</summary>
        public int Content => data.Count;

        /// <summary>Makes the container hold first..last.</summary>
        public void SetContainer(int first, int last)
        {
            data.Clear();
            for (int i = first; i <= last; i++)
                data.Add(i);
            next = 0;
        }

        /// <summary>Makes the container hold 1..count (nothing when count is 0).</summary>
        public void SetContainer(int count)
        {
            SetContainer(1, count);
        }

        public void Add(int value)
        {
            if (!data.Contains(value))
                data.Add(value);
        }

        /// <summary>Takes the first number out and returns it.</summary>
        public int Get()
        {
            int value = data[0];
            data.RemoveAt(0);
            next = 0;
            return value;
        }

        /// <summary>The next number held, in turn, starting again at the first after the last.</summary>
        public int ShowData()
        {
            if (next >= data.Count)
                next = 0;
            return data[next++];
        }

        /// <summary>Takes the number out.</summary>
        public void DataDecrease(int value)
        {
            int index = data.IndexOf(value);
            if (index < 0)
                return;
            data.RemoveAt(index);
            if (index < next)
                next--;
        }
    }
}
