/*
 * Grows or shrinks an array by one element by building a new array and replacing the caller's
 * reference through ref.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ArrayHelper {
    public static T AddArrayElement<T>(ref T[] array) where T : new() {
        return AddArrayElement<T>(ref array, new T());
    }

    /// <summary>
    /// A null array becomes a one-element array. Otherwise, a length-3 array is copied into a new
    /// length-4 array with elToAdd at index 3.
    /// </summary>
    public static T AddArrayElement<T>(ref T[] array, T elToAdd) {
        if (array == null) {
            array = new T[1];
            array[0] = elToAdd;
            return elToAdd;
        }
        T[] newArray = new T[array.Length + 1];
        array.CopyTo(newArray, 0);
        newArray[array.Length] = elToAdd;
        array = newArray;
        return elToAdd;
    }

    /// <summary>
    /// An out-of-range index only logs a warning. Deleting index 1 from [a,b,c] copies a, skips b
    /// and shifts c down, giving [a,c].
    /// </summary>
    public static void DeleteArrayElement<T>(ref T[] array, int index) {
        if (index >= array.Length || index < 0) {
            Debug.LogWarning("invalid index in DeleteArrayElement: " + index);
            return;
        }

        T[] newArray = new T[array.Length - 1];

        int i = 0;
        for (; i < index; i++) {
            newArray[i] = array[i];
        }
        for (i = index + 1; i < array.Length; i++) {
            newArray[i - 1] = array[i];
        }
        array = newArray;
    }

}
