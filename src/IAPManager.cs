/*
 * Grants tickets for a store purchase. BuyProductID asks BillingStore to buy the product and, only
 * if that returns true, adds the ticket count mapped from the product id, then updates whichever
 * screen is open. The novice package also sets its bought flag and, when those objects exist,
 * plays the shop's package animation and the letter's thanks message. Any other product plays the
 * shop's ticket animation. Awake sets instance and keeps the object across scenes.
 */
using UnityEngine;
using Store;

/// <summary>
/// Sells the ticket packs through the store. Kept across scenes; ShopManager and LetterManager reach
/// it through instance. Tickets are granted only when the store answers paid.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    const string Product_NovicePackage = "novicepackage";
    const string Product_Ticket_1000 = "1000_ticket";
    const string Product_Ticket_8000 = "8000_ticket";
    const string Product_Ticket_42000 = "42000_ticket";
    const string Product_Ticket_250000 = "250000_ticket";

    [Header("Ticket")]
    public int NovicePackage_AddTicket = 10000;
    public int Ticket_1000_AddTicket = 1000;
    public int Ticket_8000_AddTicket = 8000;
    public int Ticket_42000_AddTicket = 42000;
    public int Ticket_250000_AddTicket = 250000;

    [Header("Price")]
    public string NovicePackage_Price = "$3.00";
    public string Ticket_1000_Price = "$1.00";
    public string Ticket_8000_Price = "$5.00";
    public string Ticket_42000_Price = "$20.00";
    public string Ticket_250000_Price = "$100.00";

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void BuyProductID(string productId)
    {
        if (!BillingStore.Purchase(productId))
        {
            Debug.Log("Purchase not completed: " + productId);
            return;
        }

        // An id not in the switch yields 0, so the ticket total is saved unchanged and, with the
        // shop open, TicketAnim runs with 0.
        int mTicket = GetAddTicket(productId);
        PlayerPrefsHelper.AddTicket(mTicket);

        // FindObjectOfType gives null when no ShopManager is loaded, so each screen update is
        // checked for null first.
        ShopManager mShopManager = FindObjectOfType<ShopManager>();
        if (productId == Product_NovicePackage)
        {
            PlayerPrefsHelper.SaveIsBuyIsPurchasedNewbie(true);
            if (mShopManager != null)
                mShopManager.NovicePackageAnim();
            LetterManager mLetterManager = FindObjectOfType<LetterManager>();
            if (mLetterManager != null)
                mLetterManager.EnableThanksMsg();
        }
        else if (mShopManager != null)
        {
            mShopManager.TicketAnim(mTicket);
        }
    }

    /// <summary>
    /// For example, 8000_ticket returns Ticket_8000_AddTicket, which is 8000 unless changed in the
    /// inspector.
    /// </summary>
    int GetAddTicket(string productId)
    {
        switch (productId)
        {
            case Product_NovicePackage:
                return NovicePackage_AddTicket;
            case Product_Ticket_1000:
                return Ticket_1000_AddTicket;
            case Product_Ticket_8000:
                return Ticket_8000_AddTicket;
            case Product_Ticket_42000:
                return Ticket_42000_AddTicket;
            case Product_Ticket_250000:
                return Ticket_250000_AddTicket;
            default:
                return 0;
        }
    }
}
