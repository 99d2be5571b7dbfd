using System.Collections.Generic;

/// <summary>
/// Quiz lists from a loaded asset bundle. They stay null while no bundle is loaded, and the quiz
/// loads then read Resources instead.
/// </summary>
public static class AssetBundleLoader
{
    public static List<UnityEngine.Object> NormalQuizList;
    public static List<UnityEngine.Object> EventQuizList;
}
