/*
 * Hooks for UI events: toggles an assigned object, opens the map payout view, plays a sound by
 * name and hides the current fish.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ui_util : MonoBehaviour
{
    public GameObject go;

    public void turn_off_go(){
        if(go != null){
            go.SetActive(false);
        }
    }

    public void turn_on_go(){
        if(go != null){
            go.SetActive(true);
        }
    }

    public void show_payout()
    {
        ui_hud.instance.map_menu.show_payout();
    }
    public void play(string str){
        AudioManager.instance.Play(str);
    }

    /// <summary>
    /// The splash plays only when the rig is not keeping the fish; the current fish is hidden
    /// either way.
    /// </summary>
    public void reset_fish(){
        if(!GameManager.instance.rig_fishing.keep_fish){
            AudioManager.instance.Play("fx_splash_emerge");
        }
        if(FishingManager.instance.current_fish!=null){
                FishingManager.instance.current_fish.gameObject.SetActive(false);
            }
    }
}
