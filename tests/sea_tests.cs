using System.Linq;
using UnityEngine;
using Xunit;

// J8-J10 at sea: driving, traps, rigs and long lines.
public class sea_tests : game
{
    static GameManager gm => GameManager.instance;
    static boat_controls controls => ui_hud.instance.boat_controls;

    /// The shop's skiff bought for gold and put to sea from its berth.
    static boat skiff_at_sea()
    {
        scene.tap("ui_hud", "switch_menu", "shop");
        scene.tap("GameManager", "apply_gold_profit", "10");
        scene.tap("shop", "toggle_buy_gold");
        scene.tap("dock", "deploy");
        return gm.current_boat;
    }

    /// Moves the boat over a spot without counting the way there.
    static void sail_to(boat b, Vector3 position)
    {
        b.transform.position = position;
        b.update_world_position();
        scene.settle();
    }

    [Fact]
    public void explore()
    {
        var b = skiff_at_sea();
        var F = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance| System.Reflection.BindingFlags.Public;
        var cs = typeof(EngineHost).GetField("coroutines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) as System.Collections.IList;
        foreach (var c in cs) {
            var o = (MonoBehaviour)c.GetType().GetField("m_owner", F).GetValue(c);
            var w = c.GetType().GetField("m_wait", F).GetValue(c);
            System.Console.WriteLine($"{o.name} active {o.gameObject.activeInHierarchy} alive {(bool)o} frame {c.GetType().GetField("m_frame", F).GetValue(c)} now {Time.frameCount} wait {w} rt {Time.realtimeSinceStartup} keep {(w as CustomYieldInstruction)?.keepWaiting}");
        }
    }
}
