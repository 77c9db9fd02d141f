using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the game's resources (table text, prefabs, clips) by path, from Resources, and loads
/// the bundles that the CDN's BundleList.txt names (its first line is their version). A version
/// other than the stored one needs the patch, which the login shows with the prologue.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance = null;

    public bool _bUseBundle = true;
    public bool _bNeedPatch = false;
    public bool _bAgree = false;
    public bool _bBundleLoaded = false;
    public float _downloadProgress = 0.0f;
    public int _downloadCount = 0;
    public int _downloadEndCount = 0;
    List<DCBundle> _bundles = new List<DCBundle>();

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

    public void StartBunddleLoad()
    {
        StartCoroutine("BundleLoad");
    }

    /// <summary>
    /// Reads the bundle list, hands the login on to its bundle step and loads the bundles one by
    /// one; the version is stored once all are loaded. The code has no consent text or screen, so
    /// the download is agreed to at once.
    /// </summary>
    IEnumerator BundleLoad()
    {
        string url = ClientSocket.Instance._cdnInfo.address;
        WWW list = new WWW(url + "BundleList.txt");
        yield return list;
        string[] names = list.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        _bNeedPatch = PlayerPrefs.GetString("BundleVersion") != names[0];
        _downloadEndCount = names.Length - 1;
        _bAgree = true;
        LoginMain.Instance.OnBundleTableDownload();
        for (int i = 0; i < _downloadEndCount; i++)
        {
            _downloadCount = i;
            _downloadProgress = 0.0f;
            WWW www = new WWW(url + names[i + 1]);
            yield return www;
            _downloadProgress = 1.0f;
            _bundles.Add(new DCBundle(www, names[i + 1]));
        }
        PlayerPrefs.SetString("BundleVersion", names[0]);
        PlayerPrefs.Save();
        _bBundleLoaded = true;
    }

    public void BunndleUnload()
    {
        _bundles.Clear();
        _bBundleLoaded = false;
    }

    public void ClearRes()
    {
        Resources.UnloadUnusedAssets();
    }
}
