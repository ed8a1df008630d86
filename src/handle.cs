/*
 * Holds two transforms, one for a casting reel and one for a spinning reel.
 */
using UnityEngine;

public class handle : MonoBehaviour {

    public Transform reel_casting;
    public Transform reel_spinning;
}
