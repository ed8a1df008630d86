using System;
using UnityEngine;

/// <summary>
/// Sun, sky, ambient light, fog and sound of one weather type, applied by rig_camera.weather.
/// </summary>
[Serializable]
public class weather_profile
{
    public Color sun_color;
    public float sun_rotation;
    public Material skybox_material;
    public Color ambient_color;
    public Cubemap cubemap;
    public bool lens_flare;
    public bool rain;
    public bool snow;
    public bool loot_spotlight_enabled;
    public AudioClip sound;

    [Header("Fog")]
    public bool fog_enabled;
    public Texture fog_texture;
    public Color fog_color;
}
