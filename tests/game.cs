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

    // The player closes each notice in turn; its reward is paid as its opening clip ends.
    protected static void read_notices()
    {
        var strip = ui_hud.instance.info_stripe;
        for (int i = 0; i < 20 && strip.gameObject.activeSelf && strip.queue.Count > 0; i++) scene.tap("info_stripe", "toggle_stripe");
    }

    protected static T screen<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(true); }

    public void Dispose()
    {
        var errors = Debug.errors.ToArray();
        Debug.errors.Clear();
        if (Directory.Exists(save)) Directory.Delete(save, true);
        Assert.Empty(errors);
    }
}
