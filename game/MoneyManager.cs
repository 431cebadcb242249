/*
 * Keeps the player's money total, shows a counter that climbs toward it, and spawns pickups worth
 * up to 100 each. Setting Money plays a sound and punches the icon's scale. UpdateMe, called
 * through the UpdateFromEx base, moves the shown number toward the real total on each call. One
 * static instance is kept, and any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoneyManager : UpdateFromEx
{
    public Text moneyDisplay;
    public Transform moneyIcon;
    public ParticleSystem moneyEffect;
    public AudioClip sound;

    public GameObject moneyPregab;

    int money;
    public int Money
    {
        get => money;
        set
        {   
            money = value;
            SoundManager.PlaySound(sound, Camera.main.transform.position);

            //拡大して消えるように
            moneyIcon.DOPunchScale(Vector3.one * 0.7f, 0.1f, 1, 0f)
                .OnComplete(() => {

                    // Puts the icon back to its resting scale once the punch ends.
                    moneyIcon.localScale = Vector3.one;
                });
        }
    }
    int moneyDisp;

    static MoneyManager instance;
    public static MoneyManager Instance => instance;


    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        moneyDisplay.text = Money.ToString();
    }

    public override void UpdateMe()
    {
        // Counts up by 10 while more than 10 behind and then by 1. For example, going from 0
        // toward 25 shows 10, 20, 21, 22, 23, 24, 25. A total lower than the shown number is never
        // counted down.
        if(moneyDisp < money - 10)
        {
            moneyDisp += 10;
        }
        else if(moneyDisp < money)
        {
            moneyDisp += 1;
        }
        moneyDisplay.text = moneyDisp.ToString();
    }


    /// <summary>
    /// 100円ずつお金を出す
    /// </summary>
    public static void SpawnMoney(int price, Vector3 position)
    {
        // Splits the price into 100-value pickups plus a remainder: 250 gives 100, 100 and 50. A
        // price of zero or less spawns nothing. Each pickup lands within 2 units on X and Z of the
        // position and 0.5 units above it.
        for (int i = price; i > 0; i -= 100)
        {
            Vector3 addPos = new Vector3(Random.Range(-2f, 2f), 0.5f, Random.Range(-2f, 2f));

            int p = i >= 100 ? 100 : i;

            var money = Instantiate(instance.moneyPregab, position + addPos, Quaternion.identity).GetComponent<Money>();
                
            money.price = p;
        }
    }

    /// <summary>
    /// 輝きを出す
    /// </summary>
    /// <param name="position"></param>
    public static void EffectMoney(Vector3 position)
    {
        instance.moneyEffect.transform.position = position;
        instance.moneyEffect.Play();
    }
}
