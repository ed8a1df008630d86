using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene on a save folder of its own.
public abstract class game : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game_tests", Guid.NewGuid().ToString("N"));

    protected game() { scene.load(save); }

    protected void restart() { scene.load(save); }

    protected static T screen<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(true); }

    public void Dispose()
    {
        var errors = Debug.errors.ToArray();
        Debug.errors.Clear();
        if (Directory.Exists(save)) Directory.Delete(save, true);
        Assert.Empty(errors);
    }
}
