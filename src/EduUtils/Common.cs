/*
 * Shared helpers: a serializable wrapper around an array so arrays of arrays can be held, with
 * GameObject and ObjectSequence variants; in-place shuffling of arrays and lists with Unity's
 * random generator; and UTF-8 Base64 encoding and decoding of strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// A serializable array, so an inspector can hold arrays of arrays.
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            // Every slot starts at default(T), null for the GameObject and ObjectSequence
            // variants.
            elements = new T[size];
        }

        /// <summary>
        /// Read-only indexer; writes go through elements directly.
        /// </summary>
        public T this[int index] => elements[index];

        public int Length => elements.Length;
    }

    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size) : base(size)
        {
        }
    }

    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
        public MultiDimensionalSpriteArray(int size) : base(size)
        {
        }
    }

    public static class ArrayUtils
    {
        /// <summary>
        /// Shuffles the array in place.
        /// </summary>
        public static void randomize<T>(ref T[] array)
        {
            // Shuffles in place, so the caller's array reference itself never changes.
            Shuffle(array);
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            Shuffle(list);
        }

        /// <summary>
        /// Fisher–Yates: Range's int overload excludes its upper bound, so j runs from 0 to i. For
        /// three items, i = 2 swaps with any of 0–2, then i = 1 with 0–1. Empty or single-item
        /// lists are left untouched.
        /// </summary>
        private static void Shuffle<T>(IList<T> items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = items[i];
                items[i] = items[j];
                items[j] = tmp;
            }
        }
    }

    public static class StringUtils
    {
        public static string Base64Encode(string text)
        {
            // Text goes to UTF-8 bytes before Base64, so non-ASCII characters survive a round trip
            // through Base64Decode.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Throws FormatException when the text is not Base64.
        /// </summary>
        public static string Base64Decode(string base64)
        {
            // Bytes that are not valid UTF-8 decode to replacement characters rather than
            // throwing.
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
