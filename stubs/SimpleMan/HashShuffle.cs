// Stand-in for SimpleMan.Extensions' list Shuffle by a HashFunction (the extensions library cannot be had here): a repeatable Fisher-Yates.
using System.Collections.Generic;

namespace SimpleMan.Extensions
{
    public static class HashShuffle
    {
        /// <summary>The same hash and list always give the same order: position i swaps with GetHash(i, Count) % (i + 1).</summary>
        public static void Shuffle<T>(this IList<T> list, HashFunction hash)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = (int)(hash.GetHash(i, list.Count) % (uint)(i + 1));
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
