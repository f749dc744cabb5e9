using System.Collections.Generic;

/// <summary>
/// List helpers used by the level and colour setup.
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// Reorders the list in place (Fisher-Yates), drawing from UnityEngine.Random so that one seed
    /// drives a whole level.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
