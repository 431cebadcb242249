using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What UpdateManager calls on UpdateFromEx and UpdateFromExSerialized.
/// </summary>
public interface IUpdateFromEx
{
    void UpdateMe();
    void FixedUpdateMe();
    void LateUpdateMe();
}

/// <summary>
/// Calls the hooks of every enabled UpdateFromEx in the order they were enabled; made on first use
/// and kept across scene loads.
/// </summary>
public class UpdateManager : InstantiateSingletonMonoBehaviour<UpdateManager>
{
    private static UpdateManager driver;
    private readonly List<IUpdateFromEx> targets = new List<IUpdateFromEx>();
    private int current = -1;
    private int end;

    public static void Add(IUpdateFromEx target)
    {
        if (!driver)
        {
            driver = Instance;
        }
        driver.targets.Add(target);
    }

    public static void Remove(IUpdateFromEx target)
    {
        // Never makes a driver: while the game closes it may already be gone.
        if (!driver)
        {
            return;
        }
        int index = driver.targets.IndexOf(target);
        if (index < 0)
        {
            return;
        }
        driver.targets.RemoveAt(index);
        // A running loop steps back with the list, so the next target is not skipped.
        if (index < driver.end)
        {
            driver.end--;
        }
        if (index <= driver.current)
        {
            driver.current--;
        }
    }

    private void Update()
    {
        Run(target => target.UpdateMe());
    }

    private void FixedUpdate()
    {
        Run(target => target.FixedUpdateMe());
    }

    private void LateUpdate()
    {
        Run(target => target.LateUpdateMe());
    }

    private void Run(Action<IUpdateFromEx> hook)
    {
        // By index, so targets may be enabled or disabled by the hooks; one enabled during the pass
        // waits for the next, as Unity calls Start before a component's first Update.
        for (end = targets.Count, current = 0; current < end; current++)
        {
            hook(targets[current]);
        }
    }
}
