// Stands in for the app store's billing service: owns no product and sells nothing, except products a test itself marks as paid.
using System.Collections.Generic;

public static class StoreStandIn
{
    private static readonly HashSet<string> paid = new HashSet<string>();

    /// <summary>Test hook: records that the product was paid for, so it can be bought and counts as owned.</summary>
    public static void mark_paid(string product_id)
    {
        if (!string.IsNullOrEmpty(product_id)) paid.Add(product_id);
    }

    /// <summary>Test hook: forgets every product marked as paid.</summary>
    public static void clear()
    {
        paid.Clear();
    }

    /// <summary>True only for products marked as paid.</summary>
    public static bool is_owned(string product_id)
    {
        return product_id != null && paid.Contains(product_id);
    }

    /// <summary>A purchase goes through only for a product marked as paid; anything else fails.</summary>
    public static bool buy(string product_id)
    {
        return is_owned(product_id);
    }

    /// <summary>The products a restore brings back: those marked as paid.</summary>
    public static List<string> restore()
    {
        return new List<string>(paid);
    }
}
