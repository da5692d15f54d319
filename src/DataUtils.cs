/*
 * Randomisation and ordering helpers for lists: shuffling by random sort keys, drawing and
 * removing a random item, and an in-place insertion sort driven by a caller comparison.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static class DataUtils
{
    public static IEnumerable<Index2D> GetRandomSubList(List<Index2D> list, int subListSize)
    {
        // Asking for exactly list.Count items returns a full shuffle; duplicates in the input can
        // appear more than once.
        if (list.Count < subListSize)
            throw new ArgumentException("Can't create sublist with size " + subListSize + " from list with size " + list.Count);
        
        List<KeyValuePair<float, Index2D>> valuesList = new List<KeyValuePair<float, Index2D>>();

        foreach (var i in list)
        {
            // Each item gets a random float key, and sorting by those keys shuffles the items.
            valuesList.Add(new KeyValuePair<float, Index2D>(UnityEngine.Random.value, i));
        }

        valuesList.Sort((v1, v2) => v1.Key.CompareTo(v2.Key));

        // Take and Select are lazy, but the keys are already sorted here, so the order is fixed
        // when this returns.
        return valuesList.Take(subListSize).Select(kvp => kvp.Value);
    }

    public static IEnumerable<Index2D> RandomizeList(List<Index2D> list)
    {
        List<KeyValuePair<float, Index2D>> valuesList = new List<KeyValuePair<float, Index2D>>();

        foreach (var i in list)
        {
            valuesList.Add(new KeyValuePair<float, Index2D>(UnityEngine.Random.value, i));
        }

        valuesList.Sort((v1, v2) => v1.Key.CompareTo(v2.Key));

        return valuesList.Select(kvp => kvp.Value);
    }

    public static T ExtractRandomItem<T>(List<T> items)
    {
        // The int overload excludes the upper bound, so the index lies in [0, Count); an empty
        // list makes items[0] throw.
        int index = UnityEngine.Random.Range(0, items.Count);
        T item = items[index];
        items.RemoveAt(index);

        return item;
    }

    /// <summary>
    /// Insertion sort that reorders the given array in place and returns it. With a &gt; b, [3,1,2]
    /// becomes [1,3,2] and then [1,2,3].
    /// </summary>
    public static T[] Sort<T>(T[] array, Func<T, T, bool> isGreater)
    {
        for (int i = 1; i < array.Length; ++i)
        {
            for (int k = i; k > 0; --k)
            {
                // Stops shifting left once the element is greater than its left neighbour;
                // otherwise the two are swapped.
                if (isGreater(array[k], array[k - 1]))
                    break;

                var t = array[k];
                array[k] = array[k - 1];
                array[k - 1] = t;
            }
        }

        return array;
    }
}
