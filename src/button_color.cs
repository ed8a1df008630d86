/*
 * Holds an Image reference and a toggle_color handler whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_color : MonoBehaviour
{
    public Image color;

    public void toggle_color()
    {

    }
}
