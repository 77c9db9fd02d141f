/*
 * Holds a WWW-loaded asset bundle that survives scene loads, plus its lowercased path.
 */
using UnityEngine;

public class DCBundle
{
    public AssetBundle _bundle;
    public string _path = string.Empty;

    public DCBundle(WWW res, string path)
    {
        _path = path.ToLower();
        _bundle = res.assetBundle;
        Object.DontDestroyOnLoad(_bundle);
    }
}
