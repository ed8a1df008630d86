using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's wrapper around the app store and the player sign-in. A product counts as owned, and a
/// purchase goes through, only when the store says it was paid.
/// </summary>
public class MobileServicesManager : MonoBehaviour
{
    public static MobileServicesManager instance;

    /// <summary>
    /// Set only while GameManager.PurchaseCompletedHandler handles a paid purchase, null otherwise.
    /// </summary>
    public string purchase_complete_id;
    public bool logged_in;

    [Header("Links")]
    public string rating_link_android;
    public string rating_link_ios;
    public string support_link;

    // Gold and chip packs already granted; the store keeps no count, so each pays out once.
    HashSet<string> consumed = new HashSet<string>();

    public void Awake()
    {
        instance = this;
    }

    public void logIn()
    {
        logged_in = SignInStandIn.log_in();
        Debug.Log("logIn(): " + logged_in);
    }

    public bool isProductOwned(string id)
    {
        return StoreStandIn.is_owned(id);
    }

    /// <summary>
    /// The store button's entry: a paid product goes to GameManager to be granted, anything else
    /// fails.
    /// </summary>
    public void purchase(string id)
    {
        bool consumable = id != null && (id.StartsWith("gold_") || id.StartsWith("blue_chip_"));
        if (!StoreStandIn.buy(id) || (consumable && consumed.Contains(id)))
        {
            GameManager.instance.PurchaseFailedHandler();
            return;
        }

        if (consumable)
        {
            consumed.Add(id);
        }

        purchase_complete_id = id;
        GameManager.instance.PurchaseCompletedHandler();
        purchase_complete_id = null;
    }

    /// <summary>
    /// Asks the store for the products paid earlier; ownership is then read through isProductOwned.
    /// </summary>
    public void RestorePurchases()
    {
        List<string> restored = StoreStandIn.restore();
        Debug.Log("RestorePurchases(): " + restored.Count);
    }

    /// <summary>
    /// An empty address opens nothing.
    /// </summary>
    public void link(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        Application.OpenURL(url);
    }

    public void hyperlink_rating()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            link(rating_link_ios);
        }
        else
        {
            link(rating_link_android);
        }
    }

    public void hyperlink_support()
    {
        link(support_link);
    }
}
