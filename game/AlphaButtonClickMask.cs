using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class allows to use the transparent parts of the Sprite of a Button as non clickable zone.
/// This script need the Image assigned to the Button to be readable. To activate the property,
/// select your texture and in the inspector check Advanced and enabled Read/Write.
/// </summary>
public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    protected Image _image;

    public void Start()
    {
        _image = GetComponent<Image>();

        Texture2D sprtex = _image.sprite.texture;
        // True here means the texture can't be read, which is the case that logs the error.
        bool isUnreadable = false;
        if (sprtex != null)
        {
            try
            {
                sprtex.GetPixels32();
            }
            catch (UnityException x)
            {
                Debug.LogError(x.Message);
                isUnreadable = true;
            }
        }
        else
        {
            isUnreadable = true;
        }
        if (isUnreadable)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    //Is the Raycast is over a non clear area
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        //Convert the localPoint to a Vector of percent of the image according to its rect
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out localPoint);
        Vector2 pivotOffset = _image.rectTransform.pivot;
        // Turns the local point into a 0 to 1 fraction of the rect; adding the pivot shifts the
        // origin to the bottom-left corner.
        Vector2 pt = new Vector2(pivotOffset.x + (localPoint.x / _image.rectTransform.rect.width), pivotOffset.y + (localPoint.y / _image.rectTransform.rect.height));
        // Maps the fraction into the sprite's area of the texture, so atlas sprites work.
        Vector2 hit = new Vector2(_image.sprite.rect.x + (pt.x * _image.sprite.rect.width), _image.sprite.rect.y + (pt.y * _image.sprite.rect.height));
        //Calculate the texture2D coords of the pixel we hitted
        hit.x /= _image.sprite.texture.width;
        hit.y /= _image.sprite.texture.height;
        //return false if we hitted a transparent pixel
        return _image.sprite.texture.GetPixelBilinear(hit.x, hit.y).a > 0.1f;
    }
}
