/*
 * Serializable record for one engine: its id, performance values, and idle and startup sounds.
 */
using UnityEngine;

[System.Serializable]
public class engine_profile
{
    public string id;

    public float speed;
    public float acceleration;

    public float reliability;
    public float efficiency;

    public AudioClip fx_idle;
    public AudioClip fx_startup;
}
