using UnityEngine;

/// <summary>
/// Hands out the game's resources (table text, prefabs, clips) by path. This build ships its
/// resources in the package and uses no downloaded bundles (_bUseBundle is false), so every object
/// comes from Resources and the bundle step of the login ends at once.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance = null;

    public bool _bUseBundle = false;
    public bool _bNeedPatch = false;
    public bool _bAgree = false;
    public bool _bBundleLoaded = false;
    public float _downloadProgress = 0.0f;
    public int _downloadCount = 0;
    public int _downloadEndCount = 0;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public T RetrieveObject<T>(string path) where T : Object
    {
        return Resources.Load(path, typeof(T)) as T;
    }

    public static string CharacterPath()
    {
        return "Resources/Arts/Character/Prefabs/";
    }

    /// <summary>
    /// Without bundles there is nothing to download: the login goes straight on to the table step.
    /// </summary>
    public void StartBunddleLoad()
    {
        _bBundleLoaded = true;
        if (LoginMain.Instance != null)
        {
            LoginMain.Instance.OnBundleTableDownload();
        }
    }

    /// <summary>
    /// No bundle is ever loaded in this build, so there is nothing to release but the flag.
    /// </summary>
    public void BunndleUnload()
    {
        _bBundleLoaded = false;
    }

    public void ClearRes()
    {
        Resources.UnloadUnusedAssets();
    }
}
