/*
 * Fills one shop category. It stores a buy count of 1 when none is kept, then reads one price per
 * line from Shop/<type>. Child i gets line i parsed, plus its sprite, the type and this panel.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    public void UpdateLoadInventory(string type)
    {
        if (PlayerPrefs.GetInt(type + "BuyCount") == 0)
        {
            PlayerPrefs.SetInt(type + "BuyCount", 1);
        }
        string[] prices = (Resources.Load("Shop/" + type, typeof(TextAsset)) as TextAsset).text.Split('\n');
        Transform items = transform.Find(type);
        for (int i = 0; i < items.childCount; i++)
        {
            Sprite sprite = Resources.Load("Texture/Shop/" + type + "Sprite/" + type + "_" + i, typeof(Sprite)) as Sprite;
            items.GetChild(i).GetComponent<Inventory>().GetInventoryInfo(sprite, int.Parse(prices[i]), type, this);
        }
    }
}
