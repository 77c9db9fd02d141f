using System.Collections;
using UnityEngine;

/// <summary>
/// A texture that shows an image fetched from an address (the CDN or a notice), sized to the
/// given width and height once it has arrived.
/// </summary>
public class DownloadSprite : MonoBehaviour
{
	public UITexture _texture;

	public void SetTexture(string url, Vector2 size)
	{
		StartCoroutine(Download(url, size));
	}

	IEnumerator Download(string url, Vector2 size)
	{
		WWW www = new WWW(url);
		yield return www;

		// A failed download leaves the texture as it was.
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			_texture.mainTexture = www.texture;
			_texture.width = (int)size.x;
			_texture.height = (int)size.y;
		}
	}
}
