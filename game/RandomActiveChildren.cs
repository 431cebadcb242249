using UnityEngine;

public class RandomActiveChildren : UpdateFromEx
{
    [SerializeField] private int percent = 50;
    void Start()
    {
        InactiveChildren(percent);
    }

    /// <summary>
    /// Each child is hidden on its own with chance i percent. Range gives 0 to 99, so 0 hides none
    /// and 100 hides all.
    /// </summary>
    void InactiveChildren(int i)
    {
        foreach (Transform child in transform)
        {
            int index = Random.Range(0, 100);
            if (index < i)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
