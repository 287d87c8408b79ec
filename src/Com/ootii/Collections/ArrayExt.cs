/*
 * Adds three array helpers. RemoveAt builds a shorter copy and returns it through ref. Sort skips
 * arrays with fewer than two elements, then hands off to Array.Sort. Contains tests membership
 * with Equals.
 */
using System;

namespace com.ootii.Collections
{
    /// <summary>
    /// Extenstion methods for working with array
    /// </summary>
    public static class ArrayExt
    {
        /// <summary>
        /// Removes the item at the index
        /// </summary>
        /// <param name="rSource">Source array</param>
        /// <param name="rIndex">Index of the item to remove</param>
        public static void RemoveAt<T>(ref T[] rSource, int rIndex)
        {
            // An empty array or an out-of-range index leaves the caller's reference unchanged.
            if (rSource.Length == 0) { return; }
            if (rIndex < 0 || rIndex >= rSource.Length) { return; }

            // Create a new array
            T[] lNewArray = new T[rSource.Length - 1];

            // Copy the samples
            if (rIndex > 0) { Array.Copy(rSource, 0, lNewArray, 0, rIndex); }
            // Example: removing index 1 from {a,b,c,d} first copies a, then copies 4-1-1 = 2
            // items, c and d, into slots 1 and 2, giving {a,c,d}.
            if (rIndex < rSource.Length - 1) { Array.Copy(rSource, rIndex + 1, lNewArray, rIndex, rSource.Length - rIndex - 1); }

            // Store the new array
            rSource = lNewArray;
        }

        /// <summary>
        /// Sorts the elements in an entire System.Array using a specified comparison
        /// </summary>
        /// <param name="rSource">Source array</param>
        /// <param name="rComparison">The System.Comparison`1 to use when comparing elements.</param>
        public static void Sort<T>(this T[] rSource, Comparison<T> rComparison)
        {
            if (rSource.Length <= 1) { return; }

            Array.Sort(rSource, rComparison);
        }

        /// <summary>
        /// Sees if the array contains a value
        /// </summary>
        /// <param name="rArray">Array to test against</param>
        /// <param name="rValue">Value to use</param>
        /// <returns></returns>
        public static bool Contains<T>(this T[] rArray, T rValue)
        {
            // Array.Exists stops at the first element whose Equals accepts rValue (a null slot matches only a null value).
            return Array.Exists<T>(rArray, delegate (T item){ return Equals(item, rValue); });
        }
    }
}
