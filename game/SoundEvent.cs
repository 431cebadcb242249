/*
 * Play passes a sound index to SoundManager.PlaySound, so events can trigger sounds by number.
 */
using UnityEngine;

public class SoundEvent : MonoBehaviour
{
    public void Play(int i)
    {
        SoundManager.PlaySound(i);
    }
}
