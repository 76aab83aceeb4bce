/*
 * Sorts a list in place using quicksort, taking the first element of each range as the pivot, and
 * hands ranges of up to nine items to selection sort. All ordering comes from the caller's
 * delegate, which must answer the three ComperatorType relations consistently. An empty list
 * reaches SortRange with bounds 0 and -1, which does no work.
 */
using System.Collections.Generic;

namespace Dradavex.Common.Sorting
{
    public class OptimizedSort<T>
    {
        public enum ComperatorType
        {
            IsLowerThen, IsLowerThenOrEqual, IsGreaterThen
        }

        public delegate bool ComparisonEventHandler(T a, ComperatorType comperatorType, T b);

        private readonly List<T> _items;
        private readonly ComparisonEventHandler _comperator;

        public OptimizedSort(List<T> items, ComparisonEventHandler comperator)
        {
            _items = items;
            _comperator = comperator;
        }

        public void Start()
        {
            SortRange(0, _items.Count - 1);
        }

        /// <summary>
        /// Bounds are inclusive. When the pivot lands at an edge, the recursive call gets an upper
        /// bound below the lower one; the difference is negative, so it goes to selection sort,
        /// which loops zero times.
        /// </summary>
        private void SortRange(int lowerBound, int upperBound)
        {
            if (lowerBound == upperBound)
            {
                return;
            }
            if ((upperBound - lowerBound) < 9)
            {
                SelectionSort(lowerBound, upperBound);
                return;
            }
            var pivot = Pivot(lowerBound, upperBound);
            SortRange(lowerBound, pivot - 1);
            SortRange(pivot + 1, upperBound);
        }

        private void SelectionSort(int lowerBound, int upperBound)
        {
            // Strict IsLowerThen keeps the first of equal minimums. Example: [3,1,2] becomes
            // [1,3,2] after i=0 and [1,2,3] after i=1.
            for (int i = lowerBound; i < upperBound; i++)
            {
                var j = i;
                var smallest = _items[i];
                for (int k = i + 1; k <= upperBound; k++)
                {
                    if (_comperator.Invoke(_items[k], ComperatorType.IsLowerThen, smallest))
                    {
                        j = k;
                        smallest = _items[k];
                    }
                }
                _items[j] = _items[i];
                _items[i] = smallest;
            }
        }

        /// <summary>
        /// Moves items not greater than the pivot to the left and greater ones to the right, then
        /// swaps the pivot into its final slot and returns that index. Example on [5,7,2,9,1]: 7
        /// and 1 swap, the scans cross at index 2, and the pivot swap gives [2,1,5,9,7], returning
        /// 2.
        /// </summary>
        private int Pivot(int lowerBound, int upperBound)
        {
            var pivot = _items[lowerBound];
            var up = lowerBound;
            var down = upperBound + 1;
            do
            {
                up++;
            } while (up < _items.Count && _comperator.Invoke(_items[up], ComperatorType.IsLowerThenOrEqual, pivot));

            do
            {
                down--;
            } while (down > 0 && _comperator.Invoke(_items[down], ComperatorType.IsGreaterThen, pivot));

            while (up < down)
            {
                var temp = _items[up];
                _items[up] = _items[down];
                _items[down] = temp;

                do
                {
                    up++;
                } while (up < _items.Count && _comperator.Invoke(_items[up], ComperatorType.IsLowerThenOrEqual, pivot));
                do
                {
                    down--;
                } while (down > 0 && _comperator.Invoke(_items[down], ComperatorType.IsGreaterThen, pivot));
            }
            var swapper = _items[down];
            _items[down] = _items[lowerBound];
            _items[lowerBound] = swapper;
            return down;
        }
    }
}
