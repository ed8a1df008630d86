/*
 * Each time the lighthouse is enabled, shows its animated light for night and cloudy weather and
 * hides it for any other weather; weather changes while it stays enabled are not picked up.
 */
using UnityEngine;
using DG.Tweening;

public class lighthouse : MonoBehaviour
{
    public Animator anim;
    
    public void OnEnable()
    {
        switch (GameManager.instance.weather_type)
        {
            case weather_type.night:
            case weather_type.cloudy_day:
            case weather_type.cloudy_night:
            case weather_type.cloudy_rain_day:
            case weather_type.cloudy_rain_night:
            case weather_type.cloudy_snow_day:
            case weather_type.cloudy_snow_night:
                anim.gameObject.SetActive(true);
                break;
            default:
                anim.gameObject.SetActive(false);
                break;
        }
    }
}
