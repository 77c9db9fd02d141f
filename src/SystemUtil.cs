using UnityEngine;

/// <summary>
/// Helpers for the saved login and for finding a bone or part of a model by name.
/// </summary>
public class SystemUtil
{
    /// <summary>
    /// Forgets the login id saved by the last run (ClientSocket.SaveLoginID); a run saves it again
    /// when it logs in, for its own reconnects.
    /// </summary>
    public static void DeleteSavedPlayerData()
    {
        if (PlayerPrefs.HasKey("KakaoKey"))
        {
            PlayerPrefs.DeleteKey("KakaoKey");
            PlayerPrefs.Save();
        }
    }

    /// <summary>The first object of that name below parent, searched depth first; null when none.</summary>
    public static GameObject FindChild(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
                return child.gameObject;

            GameObject found = FindChild(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static GameObject GetChildObjectByName(GameObject parent, string name)
    {
        return FindChild(parent.transform, name);
    }
}
