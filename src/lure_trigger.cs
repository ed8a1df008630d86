/*
 * When a collider tagged "lure" enters this trigger, the rig captures the lure and a splash sound
 * plays.
 */
using UnityEngine;

public class lure_trigger : MonoBehaviour {

    public void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "lure") {
            GameManager.instance.rig_fishing.capture_lure();
            AudioManager.instance.Play("fx_splash_emerge", 1);
        }
    }

}
