/*
 * Pickup worth price coins; GetMoney adds that amount to the shared total, plays the money effect
 * at its position, and destroys the object.
 */
using UnityEngine;

public class Money : UpdateFromEx {
    public int price = 1;

    public void GetMoney() {
        MoneyManager.Instance.Money += price;
        MoneyManager.EffectMoney(this.transform.position);
        Destroy(gameObject);
        this.enabled = false;
    }
}
