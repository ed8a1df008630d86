using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One notice waiting in the info stripe's queue. type picks the window; only the fields of that
/// window are set.
/// </summary>
[Serializable]
public class message_packet
{
    public message_type type;
    public string message;
    public Sprite sprite;
    public Texture texture;
    public metadata_achievement metadata_achievement;
    public contract contract;
    public UnityEvent callback;
}
