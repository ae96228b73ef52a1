/*
 * Lazily created singleton that downloads an image through WWWRequest.GET and hands the callback a
 * Sprite made from the whole texture with a centred pivot; on an error it logs the error with the
 * URL and passes null.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ImageCaching : SingletonTemplate<ImageCaching>
{
    Dictionary<string, Sprite> dicts;

    public ImageCaching()
    {
        dicts = new Dictionary<string, Sprite>();
    }

    public static void LoadImage(string url, callback<Sprite> callback)
    {
        Instance._LoadImage(url, callback);
    }

    void _LoadImage(string url, callback<Sprite> callback)
    {
        WWWRequest.GET(url, delegate(WWW w)
        {
            Sprite newSprite = null;
            if(string.IsNullOrEmpty(w.error))
            {
                Texture2D texture = w.texture;
                newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Debug.Log(w.error + " - " + url);
            }
            // A null callback is allowed; the sprite is then dropped.
            if(callback != null)
                callback(newSprite);
        }
        );
    }

    class Helper : MonoBehaviour
    {
        
    }
}
