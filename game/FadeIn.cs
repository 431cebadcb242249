using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image that fades the screen in: opaque at the start, clear after fadeTime.
/// </summary>
public class FadeIn : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] float fadeTime = 1f;

    public void FadeInStart()
    {
        SetAlpha(1);
        DOTween.To(() => image.color.a, SetAlpha, 0, fadeTime);
    }

    void SetAlpha(float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
