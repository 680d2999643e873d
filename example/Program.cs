// The start: does Unity's part and the part of the game that src/ lacks, and prints each outcome.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its static helpers are shared with GameTests through a static import: LoadScene builds the
/// scene, Get walks names from the Canvas, and Click, TextOf and Shown drive or read what Get
/// finds.
/// </summary>
public static class Program
{
    /// <summary>
    /// Holds the score popup object handed to GetScoreText.SetText. The tests expect it emptied
    /// while a popup is in flight and holding the object again once the popup ends.
    /// </summary>
    public static List<GameObject> scoreTexts;
    /// <summary>
    /// Each name is a child of shopPanel, the prefix of its items' names (theme_0 to theme_2) and
    /// the category that ShopPanel.UpdateLoadInventory loads.
    /// </summary>
    private static string[] types = { "theme", "effect", "face" };

    // Builds the scene as Unity's scene holds it, then runs its first frame.
    public static void LoadScene()
    {
        // Clears the object list and the pending frame steps, so a second call, as each test
        // makes, starts without the previous scene's objects or tweens.
        Engine.LoadScene();
        Image background = Add(null, "background", typeof(Image)).GetComponent<Image>();
        // Controller's Awake runs inside AddComponent and sets Controller._instance; the
        // background is assigned right after, before any frame runs.
        Add(null, "Controller", typeof(Controller)).GetComponent<Controller>().background = background;
        // Get starts every path at this first active Canvas. Menu sits on it, so its Find of
        // signBtn looks among the Canvas children.
        Transform canvas = Add(null, "Canvas", typeof(Canvas), typeof(Menu)).transform;
        Add(canvas, "signBtn", typeof(Animator));
        Transform shop = Add(canvas, "shopPanel", typeof(ShopPanel)).transform;
        foreach (string type in types)
        {
            Transform items = Add(shop, type).transform;
            for (int i = 0; i < 3; i++)
            {
                // Button and Inventory share the object, so a Click on an item's path fires the
                // listeners added to that Button.
                Transform item = Add(items, type + "_" + i, typeof(Button), typeof(Inventory)).transform;
                Add(item, "image", typeof(Image));
                Add(item, "priceText", typeof(Text));
                Add(Add(item, "selectBtn", typeof(Button)).transform, "selected");
                Add(item, "crystalImage");
                Add(item, "btn", typeof(Image)).SetActive(false);
            }
        }
        // The entries are named by the product ids that OpenStore registers and then fills.
        foreach (string id in new[] { "crystal_1000", "theme_13" })
        {
            Transform inventory = Add(canvas, id, typeof(CrystalInventory)).transform;
            Add(inventory, "count", typeof(Text));
            Add(inventory, "price", typeof(Text));
            Add(Add(inventory, "buyBtn", typeof(Button)).transform, "Text", typeof(Text));
            Add(inventory, "Image", typeof(Image));
        }
        foreach (string day in new[] { "today", "tomorrow" })
        {
            Transform gift = Add(canvas, day, typeof(GetGift)).transform;
            Add(gift, "Image", typeof(Image));
            Add(gift, "desText", typeof(Text));
            Add(Add(gift, "getBtn", typeof(Button)).transform, "Text", typeof(Text));
        }
        scoreTexts = [Add(canvas, "score", typeof(Text), typeof(GetScoreText))];
        Transform ball = Add(null, "Ball", typeof(Ball), typeof(Collider)).transform;
        ball.gameObject.tag = "Ball";
        ball.localPosition = new Vector3(0, 2);
        Add(ball, "face", typeof(SpriteRenderer));
        Add(ball, "effect", typeof(SpriteRenderer));
        // At local y 1 under the ball at y 2, the crystal sits at world y 3.
        Add(ball, "crystal", typeof(Item)).transform.localPosition = new Vector3(0, 1);
        Add(null, "itemEffect", typeof(ItemEffect)).transform.localPosition = new Vector3(0, 20);
        Add(null, "SDK", typeof(cn.sharesdk.unity3d.ShareSDK)).tag = "SDK";
        Add(null, "InAppPurchasing", typeof(InAppPurchasing));
        Add(null, "IOSManager", typeof(IOSManager));
        // This runs one frame (0.02 / 0.02 rounds to 1), so every scheduled Start runs once.
        // Menu.Start sets Menu.ball there, and Shown needs it.
        Engine.Run(Engine.deltaTime);
    }

    /// <summary>
    /// The object joins the scene in its constructor and is parented before any component is added,
    /// so Awake and OnEnable already see the parent. Components are added in the order given.
    /// </summary>
    private static GameObject Add(Transform parent, string name, params System.Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        foreach (System.Type type in components)
            gameObject.AddComponent(type);
        return gameObject;
    }

    // The component at the path of names from the Canvas.
    public static T Get<T>(params string[] path)
    {
        // Each name picks the first direct child of that name. A missing name leaves null and the
        // next Find throws; a missing component gives null.
        Transform found = GameObject.FindObjectOfType<Canvas>().transform;
        foreach (string name in path)
            found = found.Find(name);
        return found.GetComponent<T>();
    }

    public static string TextOf(params string[] path) => Get<Text>(path).text;

    /// <summary>
    /// Invokes the listeners directly, whatever the button's interactable flag says.
    /// </summary>
    public static void Click(params string[] path) => Get<Button>(path).onClick.Invoke();

    /// <summary>
    /// Sprites loaded from Resources take the file name as their name, so ReadEffect("effect_0")
    /// reads back as effect_0.
    /// </summary>
    public static string Shown(string part) => Menu.ball.transform.Find(part).GetComponent<SpriteRenderer>().sprite.name;

    public static void OpenShop()
    {
        foreach (string type in types)
            Get<ShopPanel>("shopPanel").UpdateLoadInventory(type);
    }

    /// <summary>
    /// Registers both product ids and initialises the store, then fills the two entries named by
    /// those same ids.
    /// </summary>
    public static void OpenStore(bool avoidAds)
    {
        InAppPurchasing.instance.Configuration();
        InAppPurchasing.instance.InitUnityPurchase("crystal_1000", 0);
        InAppPurchasing.instance.InitUnityPurchase("theme_13", 1);
        InAppPurchasing.instance.Init();
        Get<CrystalInventory>("crystal_1000").GetInventoryInfo(avoidAds, 1000, 6, "crystal_1000");
        Get<CrystalInventory>("theme_13").GetInventoryInfo(false, 1, 6, "theme_13");
    }

    /// <summary>
    /// Plays one pass through the gift, shop, store, score, crystal, item effect and leaderboard
    /// parts, logging each outcome. StartPlaysEveryPart expects 200 crystals after it.
    /// </summary>
    public static void Main()
    {
        LoadScene();
        Controller controller = Controller._instance;
        OpenShop();
        OpenStore(false);
        Debug.Log("shop: theme " + TextOf("shopPanel", "theme", "theme_1", "priceText") + "; store: " + TextOf("crystal_1000", "count") + " " + TextOf("crystal_1000", "price"));
        // The loaded sprite is named crystal, after the last part of its path.
        Get<GetGift>("today").GiftInfo(1200, true, Resources.Load("Texture/Common/crystal", typeof(Sprite)) as Sprite);
        Get<GetGift>("tomorrow").GiftInfo(0, false, new Sprite { name = "face_2" });
        Click("today", "getBtn");
        Click("shopPanel", "theme", "theme_1");
        Click("shopPanel", "theme", "theme_2");
        Debug.Log("gift claimed, theme_1 bought: crystals " + controller.crystal + ", background " + controller.background.overrideSprite.name
            + ", theme_2 costs " + TextOf("shopPanel", "theme", "theme_2", "priceText") + "; tomorrow's gift claimable " + Get<Button>("tomorrow", "getBtn").interactable);
        Click("shopPanel", "effect", "effect_0");
        // This is 250 frames (5 / 0.02), the same wait FreeItemsAreOwnedAfterLikeOrShare gives a
        // shared item.
        Engine.Run(5);
        Debug.Log("effect_0 shared, on the ball: " + Shown("effect"));
        // UnityPurchasing.paid is still false here, so the store declines this purchase.
        Click("crystal_1000", "buyBtn");
        Get<GetScoreText>("score").SetText(10, 0, scoreTexts);
        GameObject.FindObjectOfType<Item>().DropDown();
        // Half a second is 25 frames, so the log below reads the score and the crystal mid-flight.
        Engine.Run(0.5f);
        Debug.Log("score " + TextOf("score") + " at y " + Get<Transform>("score").localPosition.y + ", crystal at y " + GameObject.FindObjectOfType<Item>().transform.position.y);
        // After 50 frames in all, the crystal is gone; CrystalDropsOffTheBallRisesAndIsDestroyed
        // expects that after 40.
        Engine.Run(0.5f);
        GameObject itemEffect = GameObject.FindObjectOfType<ItemEffect>().gameObject;
        itemEffect.SendMessage("OnTriggerExit", Menu.ball.GetComponent<Collider>());
        Debug.Log("crystal destroyed " + (GameObject.FindObjectOfType<Item>() == null) + ", item effect at y " + itemEffect.transform.position.y);
        GameObject.FindObjectOfType<IOSManager>().SetLeaderboardScore(10);
        // The stub calls back at once with the best reported score for the board. With nothing
        // reported to Score, the array would be empty.
        Social.LoadScores("Score", scores => Debug.Log("best score: " + scores[0].value));
    }
}
