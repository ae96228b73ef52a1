using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product slot of the cross-promotion panel: shows the product's image and opens its link.
/// </summary>
public class CrossPromotionItem : MonoBehaviour
{
    [SerializeField] Image image;

    string url;

    /// <summary>
    /// Empties the slot until LoadItem fills it.
    /// </summary>
    public void Init()
    {
        url = null;
        image.sprite = null;
    }

    public void LoadItem(CrossPromoJSON.Product product)
    {
        url = product.url;
        ImageCaching.LoadImage(product.image, delegate(Sprite sprite)
        {
            image.sprite = sprite;
        });
    }

    public void OpenProduct()
    {
        Application.OpenURL(url);
    }
}
