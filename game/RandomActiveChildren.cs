using UnityEngine;

public class RandomActiveChildren : UpdateFromEx
{
    [SerializeField] private int percent = 50;
    void Start()
    {
        InactiveChildren(percent);
    }

    /// <summary>
    /// Each child is hidden on its own with chance hidePercent percent. Range gives 0 to 99, so 0
    /// hides none and 100 hides all.
    /// </summary>
    void InactiveChildren(int hidePercent)
    {
        foreach (Transform child in transform)
        {
            int roll = Random.Range(0, 100);
            if (roll < hidePercent)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
