using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps the feed lying in the city for NPCs to eat.
/// </summary>
public class NPCManager : MonoBehaviour
{
    static NPCManager instance;
    public static NPCManager Instance { get { return instance; } }

    List<Feed> feeds = new List<Feed>();

    void Awake()
    {
        instance = this;
    }

    public void NewFeed(Feed feed)
    {
        feeds.Add(feed);
    }

    /// <summary>
    /// Called when the feed is eaten up, so no NPC goes for it again.
    /// </summary>
    public void EatFeed(Feed feed)
    {
        feeds.Remove(feed);
    }
}
