using UnityEngine;

/// <summary>
/// Shuffles an array in place and returns the same array, so callers may use either.
/// </summary>
public static class ShuffleHelper
{
    public static int[] Shuffle(int[] mArray)
    {
        for (int i = mArray.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int mTemp = mArray[i];
            mArray[i] = mArray[j];
            mArray[j] = mTemp;
        }
        return mArray;
    }
}
