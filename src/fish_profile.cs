using System;

/// <summary>
/// Length and weight spread of one size class: minimum, quartiles, maximum and the legendary top.
/// metadata.generate_fish draws a catch between two neighbouring points.
/// </summary>
[Serializable]
public class fish_profile
{
    public float length_min;
    public float length_q1;
    public float length_median;
    public float length_q3;
    public float length_max;
    public float length_legendary;

    public float weight_min;
    public float weight_q1;
    public float weight_median;
    public float weight_q3;
    public float weight_max;
    public float weight_legendary;
}
