/*
 * Records whether a pointer is over this object through enter and exit calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class touchbox : MonoBehaviour
{
    public bool inside;
    public void pointer_enter()
    {
        inside = true;
    }
    public void pointer_exit()
    {
        inside = false;
    }
}
