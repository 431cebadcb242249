/*
 * Drives one boss health bar. It is hidden at Start, and each update sets the remaining HP and
 * shows the bar only while that HP is above zero, so a value of 0 hides it.
 */
using UnityEngine;

public class BossHPManager : SingletonMonoBehaviour<BossHPManager>
{
    [SerializeField]
    GameObject BossHPObject;
    [SerializeField]
    EnergyBar energyBar;

    void Start()
    {
        BossHPObject.SetActive(false);
    }

    public static void DisplayHealthBar(int leftHP)
    {
        if (!Instance) return;
        Instance.energyBar.valueCurrent = leftHP;
        Instance.BossHPObject.SetActive(0 < leftHP);
    }

    public static void HideHealthBar()
    {
        Instance.BossHPObject.SetActive(false);
    }
}
