using UnityEngine;

/// <summary>
/// The HUD's full-screen backdrop; ui_hud shows it behind menus and hides it over the world view.
/// </summary>
public class background : MonoBehaviour
{
}
