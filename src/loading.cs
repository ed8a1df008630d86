using UnityEngine;

/// <summary>
/// Loading screen shown until GameManager has finished starting the game.
/// </summary>
public class loading : MonoBehaviour
{
    public static loading instance;

    public void Awake()
    {
        instance = this;
    }

    public void close()
    {
        gameObject.SetActive(false);
    }
}
