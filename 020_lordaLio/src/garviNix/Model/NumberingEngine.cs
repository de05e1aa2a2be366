/*
 * Assigns position numbers to items, so that items the comparer treats as equal share one number,
 * and fills gaps between numbers already taken before going past the highest one. ApplyNumbers
 * reads the existing numbers, builds a queue of free gaps and the next top number, then walks the
 * items in order and writes PosNum on each. A PosNum of -1 marks an item with no number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.Model
{
    public class NumberingEngine<T> where T : class, INumberedObject
    {
        private readonly INumberingComparer<T> _comparer;
        public NumberingEngine(INumberingComparer< T > comparer)
        {
            _comparer = comparer;
        }

        public void ApplyNumbers(IEnumerable<T> itemsToNumber, IEnumerable<T> existingItems, NumberingMode mode, int startNumber)
        {
            if(startNumber <= 0)
            {
                throw new ArgumentException("Start number must be greater than 0.", nameof(startNumber));
            }

            if(!itemsToNumber.Any())
            {
                return;
            }

            var existingArray = existingItems.OrderBy(e => e.PosNum).ToArray();
            var itemsToNumberLookup = new HashSet<T>(itemsToNumber);
            // Holds the numbers owned by items outside the batch, and in KeepExisting mode the
            // batch's own numbers too. Where several items share a number, the first one in PosNum
            // order is kept.
            var assignedNumbers = existingArray.Where(i => i.PosNum != -1 && (mode == NumberingMode.KeepExisting || !itemsToNumberLookup.Contains(i))).GroupBy(i => i.PosNum).ToDictionary(g => g.Key, g => g.First());
            int currentTopNumber = assignedNumbers.Any() ? assignedNumbers.Max(i => i.Value.PosNum) : 0;

            Queue<int> reservedNumbers;
            if(currentTopNumber > startNumber)
            {
                // Free gaps from startNumber up to the top: with start 1 and taken numbers 1, 2
                // and 5, the queue holds 3 and 4.
                reservedNumbers =
                    new Queue<int>(Enumerable.Range(startNumber, currentTopNumber - startNumber + 1).Except(assignedNumbers.Select(i => i.Value.PosNum)));
            }
            else
            {
                reservedNumbers = new Queue<int>();
            }

            // In that example new numbers begin at 6. When no taken number reaches startNumber,
            // they begin at startNumber.
            var numberingTopLevel = currentTopNumber < startNumber  ? startNumber : ++currentTopNumber;

            foreach(var item in itemsToNumber)
            {
                if(mode == NumberingMode.KeepExisting && item.PosNum >= 0)
                {
                    // A kept number stays if no item owns it or if its owner matches; otherwise
                    // the item is numbered again.
                    if(!assignedNumbers.TryGetValue(item.PosNum, out var assignedItem) || _comparer.Equals(item, assignedItem))
                    {
                        continue;
                    }
                    else
                    {
                        item.PosNum = -1;
                    }
                }
                if(mode == NumberingMode.FromScratch)
                {
                    if(item.PosNum >= 0)
                    {
                        item.PosNum = -1;
                    }
                }

                bool foundMatchingNumber = false;
                foreach(var other in assignedNumbers.Values)
                {
                    // An item that matches an already numbered item takes that item's number
                    // instead of a new one.
                    if(other != item && other.PosNum >= startNumber && _comparer.Equals(item, other))
                    {
                        item.PosNum = other.PosNum;
                        foundMatchingNumber = true;
                        break;
                    }
                }
                if(!foundMatchingNumber && item.PosNum == -1)
                {
                    item.PosNum = reservedNumbers.Any() ? reservedNumbers.Dequeue() : numberingTopLevel++;
                    // Registering the new number lets later matching items reuse it.
                    assignedNumbers.Add(item.PosNum, item);
                }
            }
        }

    }
}
