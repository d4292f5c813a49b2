/*
 * Builds an eight-entry list of scores: seven distinct random values around FixedNum plus FixedNum
 * itself, sorted from highest to lowest and logged.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

public class RankNum
{

    public static int[] SortNumRank(int FixedNum)
    {
        // The range runs from FixedNum-800 (floor 150) inclusive to FixedNum+1500 exclusive; e.g.
        // 500 gives 150..1999. Draws repeat until seven distinct values that differ from FixedNum
        // are found.
        int left = Mathf.Max(FixedNum - 800, 150);
        int right = FixedNum + 1500;

        Hashtable drawn = new Hashtable();

        System.Random random = new System.Random();


        int TakeNum = 7;
        int[] numbers = new int[8];

        int index = 0;
        while (drawn.Count < TakeNum)
        {
            int number = random.Next(left, right);
            if (!drawn.ContainsValue(number) && number != 0 && number != FixedNum)
            {
                drawn.Add(number, number);
                numbers[index] = number;
                index += 1;
            }
        }

        numbers[index] = FixedNum;

        int[] sorted = BubbleSort(numbers);

        for (int i = 0; i < sorted.Length; i++)
        {
            Debug.Log(i + ": " + sorted[i]);
        }

        return sorted;

    }

    private static int[] BubbleSort(int[] data)
    {
        for (int i = 0; i < data.Length - 1; i++)//已经确定好位置的数从数组末尾开始计数，依次减一
            for (int j = data.Length - 1; j > i; j--)
            {
                // Sorts descending in place by swapping adjacent pairs with add/subtract, so the
                // returned array is the same array that was passed in.
                if (data[j] > data[j - 1])//后一个数大于前一个数，进行交换
                {
                    data[j] = data[j] + data[j - 1];
                    data[j - 1] = data[j] - data[j - 1];
                    data[j] = data[j] - data[j - 1];


                }
            }
        return data;
    }
}
