/*
 * When this collider hits something while the rig is casting, it stops the looping sound, plays
 * the landing tension animation and starts reeling.
 */
using UnityEngine;

public class lure : MonoBehaviour {

    ///<summary>
    /// Handles lure collision with water plane
    /// </summary>
    public void OnCollisionEnter(Collision collision) {

        if(GameManager.instance.rig_fishing.casting) {
            AudioManager.instance.loop_buffer.Stop();
            GameManager.instance.rig_fishing.tension_controller.Play("land");
            GameManager.instance.rig_fishing.activate_reeling();
        }
    }
}
