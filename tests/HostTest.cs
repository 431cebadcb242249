using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a clean engine, no input and an empty save file, as at a fresh start.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        ES3.SavePath = Path.Combine(Path.GetTempPath(), "deer-tests-" + Environment.ProcessId + ".es3");
        ES3.DeleteFile();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.ReleaseAll();
        foreach (InControl.InputDevice device in InControl.InputManager.Devices.ToArray())
        {
            InControl.InputManager.DetachDevice(device);
        }
        EngineHost.Reset();
    }
}
