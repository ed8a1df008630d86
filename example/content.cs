// The content a scene would hold (not game code), given to the placeholder scene by the host.
using UnityEngine;

public static class content
{
    public static void add(GameManager gm)
    {
    }
}
