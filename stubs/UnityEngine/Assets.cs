// Stand-in for the Unity engine: assets (text, textures, materials, shaders, fonts, clips, bundles) and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        internal TextAsset(byte[] data) { bytes = data; }
        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override string ToString() => text;
    }

    public class Texture : Object { public int width = 2, height = 2; }
    public class Texture2D : Texture { }
    /// <summary>
    /// This always returns a new shader of that name, where Unity returns null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; name = source.name; }
        public bool HasProperty(string property) => property == "_Color" || colors.ContainsKey(property);
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color value) => colors[property] = value;
        public void CopyPropertiesFromMaterial(Material m) { colors = new Dictionary<string, Color>(m.colors); mainTexture = m.mainTexture; mainTextureOffset = m.mainTextureOffset; }
    }
    public class Font : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { public float length = 1; }

    public class AssetBundle : Object { }

    // Reads file:// paths and http:// on loopback only; anything else fails with an error.
    public class WWW
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// This is always null, and texture below is a blank texture; Unity builds the bundle and
        /// decodes the image from the downloaded bytes.
        /// </summary>
        public AssetBundle assetBundle => null;
        public Texture2D texture => new Texture2D();
        public WWW(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Fail("invalid url"); return; }
            if (uri.IsFile) { try { bytes = File.ReadAllBytes(uri.LocalPath); } catch (Exception e) { error = e.Message; } isDone = true; }
            else if (uri.Scheme == "http" && uri.IsLoopback)
                new HttpClient().GetByteArrayAsync(uri).ContinueWith(t => Engine.Post(() =>
                {
                    if (t.IsFaulted) error = t.Exception.InnerException.Message; else bytes = t.Result;
                    isDone = true;
                }));
            else Fail("Couldn't resolve host");
        }
        void Fail(string e) { error = e; isDone = true; }
    }
}
