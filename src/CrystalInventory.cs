/*
 * Drives one purchasable shop entry. GetInventoryInfo wires up the child UI and fills in the count
 * and price text. The buy button hands the entry and its store ID to InAppPurchasing, which calls
 * GetReward back once the store reports a completed purchase. The stored ID picks the reward, and
 * the "theme_13" PlayerPrefs flag keeps the button disabled once that theme is owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrystalInventory : MonoBehaviour
{
    private Image image;
    private Text countText;
    private Text priceText;
    private Text buyText;

    private int count;
    private int price;

    private Button buy;
    private bool avoidAds;

    private string inventoryID;

    public void GetInventoryInfo(bool avoidAds, int count, int price, string inventoryID)
    {
        // Child lookups, the click listener and the sprite choice run only on the first call,
        // detected by countText still being null. Later calls only refresh the texts, and
        // inventoryID stays as set on the first call.
        if (countText == null)
        {
            countText = transform.Find("count").GetComponent<Text>();
            priceText = transform.Find("price").GetComponent<Text>();
            buy = transform.Find("buyBtn").GetComponent<Button>();
            buy.onClick.AddListener(OnBuyClick);
            buyText = buy.transform.Find("Text").GetComponent<Text>();
            buyText.text = Controller._instance.languageList[25];
            image = transform.Find("Image").GetComponent<Image>();
            this.inventoryID = inventoryID;
            // A count of 1 gets the theme sprite; any other count shows the crystal sprite.
            if (count == 1)
            {
                image.overrideSprite = Resources.Load("Texture/Shop/themeSprite/theme_13", typeof(Sprite)) as Sprite;
                if (PlayerPrefs.GetInt("theme_13") == 1)
                {
                    buy.interactable = false;
                    buyText.color = buy.colors.disabledColor;
                }
            }
            else
            {
                image.overrideSprite = Resources.Load("Texture/Common/crystal", typeof(Sprite)) as Sprite;
            }
            image.SetNativeSize();
        }

        this.count = count;
        this.price = price;
        countText.text = "x" + count;
        if (Controller._instance.language == Controller.Language.Chinese)
        {
            priceText.text = "￥" + 6;
        }
        else
        {
            priceText.text = "$" + 0.99;
        }


        // Ad-removal entries hide the count and swap to the TV sprite, replacing whichever sprite
        // was chosen above.
        if (avoidAds)
        {
            countText.gameObject.SetActive(false);
            image.overrideSprite = Resources.Load("Texture/Shop/TV", typeof(Sprite)) as Sprite;
            avoidAds = true;
        }
    }

    private void OnBuyClick()
    {
        InAppPurchasing.instance.OnPurchaseClicked(inventoryID, this);
    }

    public void GetReward()
    {
        // Only these two IDs grant anything; any other ID leaves all state unchanged.
        if (inventoryID == "theme_13")
        {
            PlayerPrefs.SetInt("theme_13", 1);
            buy.interactable = false;
            buyText.color = buy.colors.disabledColor;
        }
        else if (inventoryID == "crystal_1000")
        {
            Controller._instance.crystal += 1000;
        }
    }

    
}
