/*
 * Static helpers that return distinct random integers. GetIndexRandomNum shuffles a whole range
 * without repeats, while GetRandom and GetRandom5 redraw values below x until three or six of them
 * all differ.
 */
using System;
using UnityEngine;

public class IndexRandomNum : MonoBehaviour
{
    /// <summary>
    /// 产生不重复的随机数(最大值与最小值之间)
    /// </summary>
    /// <param name="minValue">最小值</param>
    /// <param name="maxValue">最大值</param>
    /// <returns></returns>
    public static int[] GetIndexRandomNum(int minValue, int maxValue)
    {
        System.Random random = new System.Random();
        // 要产生的不重复的随机数的个数
        int resultNum = Mathf.Abs(maxValue - minValue);
        // 用于控制随机数下标的范围
        int range = resultNum;
        // 创建一个存储数列值的数组
        int[] values = new int[resultNum];
        // 创建一个最终结果的数组
        int[] resultArray = new int[resultNum];
        // 利用循环赋值数列,如果一个数列为1-9,则赋值后 n[0] = 1 ----- n[8] = 9
        int index = 0;
        // When minValue exceeds maxValue, this loop does not run, and the result holds zeros.
        // Equal bounds give an empty array.
        for (int i = minValue; i < maxValue; i++)
        {
            values[index] = i;
            index += 1;
        }
        // 利用for循环产生resultNum个随机数
        for (int i = 0; i < resultNum; i++)
        {
            // 随机产生一个随机数的下标（从0开始）
            int resultIndex = random.Next(0, range);
            // 通过一个随机数的下标,取到一个随机数的数值
            int resultValue = values[resultIndex];
            // 将取的的值赋值到存储随机数的数组中
            resultArray[i] = resultValue;
            // 保证赋值后的值不会被再次取出
            values[resultIndex] = values[range - 1];
            // 使产生随机数下标的范围减小
            range -= 1;

        }
        // For 1 and 4: values is [1,2,3] and range is 3. Drawing index 0 yields 1 and copies 3
        // into slot 0, leaving [3,2] as candidates, so each value appears exactly once.
        return resultArray;
    }

    
    public static int[] GetRandom(int x)
    {
        // Only the first three slots are filled and the last two stay 0. The loop ends only when x
        // is at least 3.
        int[] ran = new int[5];
        int a, b, c;
        do
        {
            a = UnityEngine.Random.Range(0, x);
            b = UnityEngine.Random.Range(0, x);
            c = UnityEngine.Random.Range(0, x);
        } while (a == b || a == c || b == c);
        ran[0] = a; 
        ran[1] = b;
        ran[2] = c;
        return ran;
    }
    public static int[] GetRandom5(int x)
    {
        // Draws six values until all differ, so x must be at least 6. Redraws grow more frequent
        // as x approaches 6.
        int[] ran = new int[6];
        int a, b, c,d,e,f;
        do
        {
            a = UnityEngine.Random.Range(0, x);
            b = UnityEngine.Random.Range(0, x);
            c = UnityEngine.Random.Range(0, x);
            d = UnityEngine.Random.Range(0, x);
            e = UnityEngine.Random.Range(0, x);
            f = UnityEngine.Random.Range(0, x);
        } while (a == f ||a == b || a == c || a == d || a == e || b == f || b == c || b == d || b == e || c == f || c == d || c == d || c == e || d == f || d == e || e == f);
        ran[0] = a;
        ran[1] = b;
        ran[2] = c;
        ran[3] = d;
        ran[4] = e;
        ran[5] = f;
        return ran;
    }
}
