/*
 * Drives one cosmetic shop slot (theme, effect or face) keyed by its sprite name. PlayerPrefs
 * holds ownership under that name and selection under "selected_" plus the name, and a per-type
 * purchase counter raises prices. GetInventoryInfo lays the slot out as owned, free or priced. A
 * click buys with crystals, runs a free like, share or page-open action, or toggles selection.
 * Buying or finishing a free action marks the item owned and selects it, which applies it through
 * Controller or Menu.ball.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 存储物品信息和执行相应操作
/// </summary>
public class Inventory : MonoBehaviour
{
    private Image image;
    private Image btn;
    private Text priceText;
    private Button selectBtn;
    private Button buyBtn;
    private GameObject selected;
    private GameObject crystalImage;
    private string inventoryName;
    private int price;
    private string type;
    private ShopPanel shopPanel;
    private string imageName = string.Empty;

    /// <summary>
    /// Re-syncs the selection mark whenever the slot is shown again; this is skipped until
    /// GetInventoryInfo has cached the children.
    /// </summary>
    private void OnEnable()
    {
        if (image != null)
        {
            if (PlayerPrefs.GetInt("selected_" + inventoryName) == 0)
            {
                selected.SetActive(false);
            }
            else
            {
                selected.SetActive(true);
            }
        }
    }

    public void GetInventoryInfo(Sprite sprite, int price, string type,ShopPanel shopPanel)
    {
        if (image == null)
        {
            image = transform.Find("image").GetComponent<Image>();
            priceText = transform.Find("priceText").GetComponent<Text>();
            selectBtn = transform.Find("selectBtn").GetComponent<Button>();
            crystalImage = transform.Find("crystalImage").gameObject;
            selected = selectBtn.transform.Find("selected").gameObject;
            selectBtn.onClick.AddListener(OnSelectClick);


            buyBtn = GetComponent<Button>();
            buyBtn.onClick.AddListener(OnBuyClick);

            btn = transform.Find("btn").GetComponent<Image>();

            if (PlayerPrefs.GetInt("selected_" + sprite.name) == 0)
            {
                selected.SetActive(false);
            }
            else
            {
                selected.SetActive(true);
            }
        }

        
        image.overrideSprite = sprite;
        image.SetNativeSize();

        inventoryName = sprite.name;

        this.type = type;

        //按购买的个数改变价格
        if (price == 1000)
            this.price = price + 50 * (PlayerPrefs.GetInt(type + "BuyCount") - 1);
        else
            this.price = price * PlayerPrefs.GetInt(type + "BuyCount");

        // The displayed price was scaled just above. A base of 1000 adds 50 per earlier purchase
        // of this type, so a counter of 3 gives 1000 + 50 * 2 = 1100. Other bases are multiplied
        // by the counter, so 200 with a counter of 2 gives 400.
        priceText.text = this.price.ToString();

        this.shopPanel = shopPanel;

        // Unowned items keep the select button hidden. Only a passed-in price of 0 swaps the price
        // for an action button, whose sprite follows the type.
        if (PlayerPrefs.GetInt(inventoryName) == 0)
        {
            selectBtn.gameObject.SetActive(false);
            if (price == 0)
            {
                if (type == "theme")
                {
                    imageName = "like";
                }
                else if ( type== "effect")
                {
                    imageName = "share";
                }
                else if (type == "face")
                {
                    imageName = "fb";
                }
                btn.overrideSprite = Resources.Load("Texture/Shop/shop_" + imageName, typeof(Sprite)) as Sprite;
                btn.gameObject.SetActive(true);
                priceText.gameObject.SetActive(false);
                crystalImage.SetActive(false);
            }
        }
        else
        {
            selectBtn.gameObject.SetActive(true);
            priceText.gameObject.SetActive(false);
            crystalImage.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles selection. Deselecting only clears the flag, while selecting also applies the item.
    /// Substring(6) drops the first six characters, so "theme_13" passes "13" to ChangeTheme.
    /// </summary>
    private void OnSelectClick()
    {
        if (selected.activeSelf)
        {
            selected.SetActive(false);
            PlayerPrefs.SetInt("selected_" + inventoryName, 0);
        }
        else
        {
            selected.SetActive(true);
            PlayerPrefs.SetInt("selected_" + inventoryName, 1);

            Controller._instance.isChangeTheme = true;

            if (inventoryName.Contains("theme"))
            {
                Controller._instance.ChangeTheme(inventoryName.Substring(6));
            }
            else if (inventoryName.Contains("effect"))
            {
                Menu.ball.ReadEffect(inventoryName);
            }
            else if (inventoryName.Contains("face"))
            {
                Menu.ball.ReadFace(inventoryName);
            }
        }
    }

    private void OnBuyClick()
    {
        // For unowned items, free ones start their action and gain ownership later through
        // HideBtn, and priced ones buy only when crystals cover the scaled price; otherwise
        // nothing happens. Owned items just toggle selection.
        if (PlayerPrefs.GetInt(inventoryName) == 0)
        {
            if (price == 0)
            {
                switch (imageName)
                {
                    case "like":
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.PELRIDOR.JumpBall");
                        // HideBtn is called by name after a delay, so renaming it breaks the free
                        // actions. The share path waits 5 seconds instead of 2.
                        Invoke("HideBtn", 2);
                        break;
                    case "share":
                        StartCoroutine(WaitCaptureScreenshot());
                        Invoke("HideBtn", 5);
                        break;
                    case "fb":
                        Application.OpenURL("https://www.facebook.com/sample.page");
                        Invoke("HideBtn", 2);
                        break;
                }
            }
            else if (Controller._instance.crystal >= price)
            {
                Controller._instance.crystal -= price;

                PlayerPrefs.SetInt(inventoryName, 1);
                // Raising the type counter makes every later item of this type cost more, and the
                // panel is then asked to reload that type.
                PlayerPrefs.SetInt(type + "BuyCount", PlayerPrefs.GetInt(type + "BuyCount") + 1);

                selectBtn.gameObject.SetActive(true);
                priceText.gameObject.SetActive(false);
                crystalImage.SetActive(false);

                shopPanel.UpdateLoadInventory(type);

                OnSelectClick();
            }
        }
        else
        {
            OnSelectClick();
        }
    }

    private IEnumerator WaitCaptureScreenshot()
    {
        Instantiate(Resources.Load("Prefab/UI/sharePanel", typeof(GameObject)),
            GameObject.FindObjectOfType<Canvas>().transform);

        // The screenshot is written after the current frame renders, so the coroutine waits one
        // frame before pointing the share content at the file in persistentDataPath.
        ScreenCapture.CaptureScreenshot("capture.png");
        yield return null;
        cn.sharesdk.unity3d.ShareSDK ssdk = GameObject.FindGameObjectWithTag("SDK").GetComponent<cn.sharesdk.unity3d.ShareSDK>();
        cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();
        content.SetImagePath(Application.persistentDataPath + "/capture.png");
        content.SetShareType((int)cn.sharesdk.unity3d.ContentType.Image);
        ssdk.ShowPlatformList(null, content, 100, 100);
    }

    /// <summary>
    /// Finishes a free action: it grants ownership without spending crystals, swaps the action
    /// button for the select button and selects the item.
    /// </summary>
    private void HideBtn()
    {
        PlayerPrefs.SetInt(inventoryName, 1);
        btn.gameObject.SetActive(false);
        selectBtn.gameObject.SetActive(true);
        OnSelectClick();
    }
}
