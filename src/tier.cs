using System;

/// <summary>
/// A rank title reached at a level (exp_manager.tier_table).
/// </summary>
[Serializable]
public class tier
{
    public int level;
    public string title;
}
