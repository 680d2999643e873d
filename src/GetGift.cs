/*
 * Sets up one sign-in gift slot and grants it on click. A positive count adds crystals, while a
 * zero count stores the sprite name as a PlayerPrefs flag, the same key the shop's Inventory reads
 * as ownership. Claiming also bumps the gift counter, marks the day's key and stops the menu's
 * sign button shaking.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetGift : MonoBehaviour
{
    private Button getBtn;
    private Text getBtnText;
    private int count;
    private string spriteName;

    public void GiftInfo(int count, bool isGet,Sprite sprite)
    {
        Image image = transform.Find("Image").GetComponent<Image>();

        image.overrideSprite = sprite;
        image.SetNativeSize();

        spriteName = sprite.name;

        Text desText = transform.Find("desText").GetComponent<Text>();

        getBtn = transform.Find("getBtn").GetComponent<Button>();
        getBtnText = getBtn.transform.Find("Text").GetComponent<Text>();
        getBtn.onClick.AddListener(OnGetClick);

        this.count = count;
        // Zero-count gifts are unlocks rather than crystals, so the amount label is hidden.
        if (count == 0)
            desText.gameObject.SetActive(false);
        desText.text = "x" + count.ToString();
        if (!isGet)
        {
            getBtn.interactable = false;
            getBtnText.color = getBtn.colors.disabledColor;
        }

        getBtnText.text = Controller._instance.languageList[17];

    }

    private void OnGetClick()
    {
        if (count > 0)
        {
            Controller._instance.crystal += count;
        }
        else
        {
            PlayerPrefs.SetInt(spriteName, 1);
        }

        getBtn.interactable = false;
        getBtnText.color = getBtn.colors.disabledColor;

        PlayerPrefs.SetInt("getGiftCount", PlayerPrefs.GetInt("getGiftCount") + 1);

        // The key is the year followed by a two-digit month and day, so month 3 becomes "03".
        PlayerPrefs.SetInt(Menu.year.ToString() + Menu.month.ToString("00") + Menu.day.ToString("00"), 1);

        GameObject.FindObjectOfType<Canvas>().GetComponent<Menu>().CancelSignBtnShakeAnim();
    }
}
