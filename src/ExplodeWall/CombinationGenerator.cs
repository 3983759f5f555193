using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// Arrangements (permutations) of a list.
    /// </summary>
    public static class CombinationGenerator<T>
    {
        /// <summary>
        /// Adds to results a copy of items for every order of its first n + 1 entries; the
        /// entries after index n stay in place. Called with n = items.Length - 1 it adds every
        /// order of the whole array.
        /// </summary>
        public static void Generate(List<T[]> results, T[] items, int n)
        {
            if (n <= 0)
            {
                results.Add((T[])items.Clone());
                return;
            }
            for (int i = 0; i <= n; i++)
            {
                Swap(items, i, n);
                Generate(results, items, n - 1);
                Swap(items, i, n);
            }
        }

        private static void Swap(T[] items, int i, int j)
        {
            T item = items[i];
            items[i] = items[j];
            items[j] = item;
        }
    }
}
