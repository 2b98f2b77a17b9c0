/*
 * Sorting routines that rearrange the passed list in place. Bubble sorts cover ints in ascending
 * and descending order, floats in ascending order and Transforms by world y. Selection and
 * insertion sorts handle ints, and a recursive quicksort works over an inclusive index range.
 * Several of them log the list before and after through IDebug, using the private ListToString
 * helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quick
{
    #region 冒泡
    public static List<int> BubbleSort(List<int> mList)
    {
        IDebug.Log("排序前:" + ListToString(mList));
        // After pass i the largest i+1 values sit at the end, so the inner loop stops i positions
        // earlier. Example: [3,1,2] becomes [1,2,3] in the first pass.
        for (int i = 0; i < mList.Count - 1; i++)
        {
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                int j1 = mList[j];
                int j2 = mList[j + 1];
                if (j1 > j2)
                {
                    mList[j + 1] = j1;
                    mList[j] = j2;
                }
            }
        }
        IDebug.Log("排序后:" + ListToString(mList));
        return mList;
    }

    public static List<int> BubbleSort_Over(List<int> mList)
    {
        IDebug.Log("排序前:" + ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)
        {
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                int j1 = mList[j];
                int j2 = mList[j + 1];
                // Swaps when the left value is smaller, so larger values move leftward and the
                // result is in descending order.
                if (j1 < j2)
                {
                    mList[j + 1] = j1;
                    mList[j] = j2;
                }
            }
        }
        IDebug.Log("排序后:" + ListToString(mList));
        return mList;
    }

    public static List<float> BubbleSort(List<float> mList)
    {
        IDebug.Log("排序前:" + ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)
        {
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                var j1 = mList[j];
                var j2 = mList[j + 1];
                if (j1 > j2)
                {
                    mList[j + 1] = j1;
                    mList[j] = j2;
                }
            }
        }
        return mList;
    }

    public static List<Transform> BubbleSort_vector3(List<Transform> mlist)
    {
        // Sorts lowest world y first; equal y values keep their order because only a strictly
        // greater value swaps.
        for (int i = 0; i < mlist.Count - 1; i++)
        {
            for (int j = 0; j < mlist.Count - 1 - i; j++)
            {
                var j1 = mlist[j];
                var j2 = mlist[j + 1];
                //比较的时候 永远比较y值
                if (j1.transform.position.y > j2.transform.position.y)
                {
                    mlist[j + 1] = j1;
                    mlist[j] = j2;
                }
            }
        }
        return mlist;
    }
    #endregion


    #region 选择排序
    /// <summary>
    /// 选择排序.
    /// 从小到大的排序  每次从０开始，如果遇到更小的，就换
    /// </summary>
    /// <param name="mList">M list.</param>
    public static void SelectSort(List<int> mList)
    {
        // A null list or one with fewer than two elements returns at once, without logging.
        if (mList == null || mList.Count < 2)
        {
            return;
        }
        IDebug.Log(ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)
        {
            var min_g = i;
            for (int j = i + 1; j < mList.Count; j++)
            {
                // Tracks the index of the smallest remaining value; the strict < keeps the first
                // of several equal minimums.
                min_g = mList[j] < mList[min_g] ? j : min_g;
            }
            var tmp = mList[i];
            mList[i] = mList[min_g];
            mList[min_g] = tmp;
        }
        IDebug.Log(ListToString(mList));
    }
    #endregion

    #region 插入排序

    public static void InsertionSort(List<int> mList)
    {
        if (mList == null || mList.Count < 2)
        {
            return;
        }
        IDebug.Log(ListToString(mList));
        for (int i = 1; i < mList.Count; i++)
        {
            // Walks the element at i leftward by adjacent swaps. The prefix before it is already
            // sorted, so once it is in place the later steps can only swap equal neighbours, which
            // leaves int values unchanged.
            for (int j = i - 1; j >= 0; j--)
            {
                if (mList[j] >= mList[j + 1])
                {
                    //交换数据
                    var tmp = mList[j];
                    mList[j] = mList[j + 1];
                    mList[j + 1] = tmp;
                }
            }
        }
        IDebug.Log(ListToString(mList));
    }
    #endregion

    #region 快速排序
    public static void QuickSort(List<int> arr, int begin, int end)
    {
        // Ranges are inclusive, so a whole list is sorted with begin 0 and end Count-1; a range of
        // one element or none ends the recursion.
        if (begin >= end)
        {
            return;
        }

        // The partition puts the pivot at its final index, and neither recursive call includes
        // that index.
        int partitionIndex = QuickSort_Once(arr, begin, end);

        QuickSort(arr, begin, partitionIndex - 1);
        QuickSort(arr, partitionIndex + 1, end);
    }

    private static int QuickSort_Once(List<int> arr, int begin, int end)
    {
        // The first element becomes the pivot; copying it out frees arr[begin] for the first value
        // found on the right.
        int pivot = arr[begin];
        int i = begin;
        int j = end;
        while (i < j)
        {
            // 这里必须要先从右往左找比基准值小的数据
            while (arr[j] >= pivot && i < j)
            {
                --j;
            }

            // j 所对应的数据放到 i 的位置上
            arr[i] = arr[j];

            // 找到的 i 一定是比基准值大的数据的下标
            while (arr[i] <= pivot && i < j)
            {
                i++;
            }
            // 找完以后将 arr[i] 的值赋值给 arr[j]
            arr[j] = arr[i];
        }
        // 将基准值放到最终的位置 arr[i] == arr[j]
        arr[i] = pivot;
        // Example: [3,1,4,2] with pivot 3 ends as [2,1,3,4] and returns 2.
        return i;
    }
    #endregion

    #region private

    private static string ListToString(List<int> mList)
    {
        // Builds a string in which every value is followed by a comma, e.g. [1,2] gives "1,2,".
        string value = "";
        for (int i = 0; i < mList.Count; i++)
        {
            value += mList[i] + ",";
        }
        return value;
    }
    private static string ListToString(List<float> mList)
    {
        string value = "";
        for (int i = 0; i < mList.Count; i++)
        {
            value += mList[i] + ",";
        }
        return value;
    }
    #endregion
}
