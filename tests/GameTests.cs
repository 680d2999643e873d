/*
 * Drives the game through the scene that Program builds and checks texts, PlayerPrefs keys,
 * crystals, sprites and positions. The constructor resets the static state that survives between
 * tests, rebuilds the scene and opens the shop. Engine.Run advances the frame clock so that
 * tweens, invokes and coroutines can finish. A run of s seconds is round(s / 0.02) frames, so 0.5
 * is 25.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Program;

// Each test starts from a fresh scene with the shop open, one at a time.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. The invariant
    /// culture makes Controller load the English lines. PlayerPrefs and UnityPurchasing.paid are
    /// static and would otherwise carry over.
    /// </summary>
    public GameTests()
    {
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        UnityPurchasing.paid = false;
        PlayerPrefs.DeleteAll();
        LoadScene();
        OpenShop();
    }

    /// <summary>
    /// Reads the marker's own activeSelf, so an inactive parent doesn't hide the answer.
    /// </summary>
    private static bool Selected(string type, int i) => Get<Transform>("shopPanel", type, type + "_" + i, "selectBtn", "selected").gameObject.activeSelf;

    [Fact]
    public void StartPlaysEveryPart()
    {
        Main();
        Assert.Equal(DateTime.Today.Day, Menu.day);
        Assert.Equal(200, Controller._instance.crystal);
    }

    [Fact]
    public void BuyingTakesCrystalsSelectsAndRaisesPricesButNotWithTooFew()
    {
        // Starting from 1300 crystals, the test expects 300 left, theme_1 selected and shown as
        // the background, and theme_2 then priced 1050, which 300 can't cover.
        Controller._instance.crystal = 1300;
        Click("shopPanel", "theme", "theme_1");
        Click("shopPanel", "theme", "theme_2");
        Assert.Equal(300, Controller._instance.crystal);
        Assert.True(Selected("theme", 1));
        Assert.Equal("theme_1", Controller._instance.background.overrideSprite.name);
        Assert.Equal("1050", TextOf("shopPanel", "theme", "theme_2", "priceText"));
        // A purchase in another category re-prices that category, so effect_2 then reads 600.
        Click("shopPanel", "effect", "effect_1");
        Assert.Equal("600", TextOf("shopPanel", "effect", "effect_2", "priceText"));
    }

    [Fact]
    public void SelectTogglesAnOwnedItemAndReopeningShowsTheStoredSelection()
    {
        // Marks face_1 as owned, so the click selects it instead of buying it.
        PlayerPrefs.SetInt("face_1", 1);
        Click("shopPanel", "face", "face_1");
        Assert.Equal("face_1", Shown("face"));
        Click("shopPanel", "face", "face_1", "selectBtn");
        Assert.False(Selected("face", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("selected_face_1"));
        GameObject shop = Get<ShopPanel>("shopPanel").gameObject;
        // Reactivating the panel sends OnEnable down to the active items. The stored flag set in
        // between must show as selected.
        shop.SetActive(false);
        PlayerPrefs.SetInt("selected_face_1", 1);
        shop.SetActive(true);
        Assert.True(Selected("face", 1));
    }

    [Fact]
    public void FreeItemsAreOwnedAfterLikeOrShare()
    {
        Click("shopPanel", "theme", "theme_0");
        // This is 95 frames; the free theme must still be unselected here and selected once frame
        // 100 (two seconds) has run.
        Engine.Run(1.9f);
        Assert.False(Selected("theme", 0));
        Engine.Run(0.1f);
        Assert.True(Selected("theme", 0));
        Assert.Contains("play.google.com", Application.openedURL);
        Click("shopPanel", "effect", "effect_0");
        // The share panel clone is a direct child of the Canvas, so Get finds it by its "(Clone)"
        // name.
        Assert.NotNull(Get<Transform>("sharePanel(Clone)"));
        Engine.Run(5);
        Assert.True(File.Exists(GameObject.FindObjectOfType<cn.sharesdk.unity3d.ShareSDK>().shown.imagePath));
        Assert.Equal("effect_0", Shown("effect"));
    }

    [Fact]
    public void CrystalStoreShowsItsItemsAndOnlyAPaidPurchaseGivesTheReward()
    {
        OpenStore(false);
        Assert.Equal("x1000 $0.99 Buy", TextOf("crystal_1000", "count") + " " + TextOf("crystal_1000", "price") + " " + TextOf("crystal_1000", "buyBtn", "Text"));
        Assert.Equal("theme_13", Get<Image>("theme_13", "Image").overrideSprite.name);
        // An unpaid purchase is declined, so no crystals arrive.
        Click("crystal_1000", "buyBtn");
        Assert.Equal(0, Controller._instance.crystal);
        // Both ids were registered in OpenStore, so once paid is set, both purchases go through.
        UnityPurchasing.paid = true;
        Click("crystal_1000", "buyBtn");
        Click("theme_13", "buyBtn");
        Assert.Equal(1000, Controller._instance.crystal);
        Assert.Equal(1, PlayerPrefs.GetInt("theme_13"));
        Assert.False(Get<Button>("theme_13", "buyBtn").interactable);
    }

    [Fact]
    public void ChineseStoreWithAnOwnedThemePackAndAvoidAds()
    {
        // The culture must change before LoadScene, because Controller reads the system language
        // in Awake. theme_13 is owned before OpenStore runs.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        PlayerPrefs.SetInt("theme_13", 1);
        LoadScene();
        OpenStore(true);
        Get<GetGift>("today").GiftInfo(1, true, new Sprite());
        Assert.Equal("￥6 购买 领取", TextOf("crystal_1000", "price") + " " + TextOf("crystal_1000", "buyBtn", "Text") + " " + TextOf("today", "getBtn", "Text"));
        Assert.False(Get<Button>("theme_13", "buyBtn").interactable);
        Assert.False(Get<Transform>("crystal_1000", "count").gameObject.activeSelf);
        Assert.Equal("TV", Get<Image>("crystal_1000", "Image").overrideSprite.name);
    }

    [Fact]
    public void ClaimingTodaysGiftAddsCrystalsAndMarksToday()
    {
        // These are set after the first frame, so Menu.Start doesn't overwrite them. The key
        // expected below is the year plus the zero-padded month and day, 0111.
        Menu.month = 1;
        Menu.day = 11;
        Get<GetGift>("today").GiftInfo(50, true, new Sprite());
        Click("today", "getBtn");
        Assert.Equal(50, Controller._instance.crystal);
        Assert.Equal(1, PlayerPrefs.GetInt("getGiftCount"));
        Assert.Equal(1, PlayerPrefs.GetInt(Menu.year + "0111"));
        Assert.False(Get<Animator>("signBtn").enabled);
        Assert.False(Get<Button>("today", "getBtn").interactable);
    }

    [Fact]
    public void AnItemGiftOwnsItsItemAndAnUnclaimableGiftIsDisabled()
    {
        // A gift of 0 crystals with the face_2 sprite grants face_2. The tomorrow gift, passed
        // false, is expected disabled.
        Get<GetGift>("today").GiftInfo(0, true, new Sprite { name = "face_2" });
        Get<GetGift>("tomorrow").GiftInfo(5, false, new Sprite());
        Click("today", "getBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("face_2"));
        Assert.False(Get<Transform>("today", "desText").gameObject.activeSelf);
        Assert.False(Get<Button>("tomorrow", "getBtn").interactable);
    }

    [Fact]
    public void ScorePopupRisesFadesAndIsReusedOpaque()
    {
        // Twenty-five frames in, the popup is at local y -320 and out of the list. After 50 frames
        // it is back at 0 and in the list, and reuse restores full alpha.
        Get<GetScoreText>("score").SetText(7, 0, scoreTexts);
        Engine.Run(0.5f);
        Assert.Equal(-320, Get<Transform>("score").localPosition.y, 0.01);
        Assert.Empty(scoreTexts);
        Engine.Run(0.5f);
        Assert.Equal(0, Get<Transform>("score").localPosition.y);
        Assert.Single(scoreTexts);
        Get<GetScoreText>("score").SetText(3, 0, scoreTexts);
        Assert.Equal(1, Get<Text>("score").color.a);
    }

    [Fact]
    public void CrystalDropsOffTheBallRisesAndIsDestroyed()
    {
        Item crystal = GameObject.FindObjectOfType<Item>();
        // DropDown detaches the crystal from the ball. After 40 frames it is expected at world y 7
        // and removed from the scene.
        crystal.DropDown();
        Assert.Null(crystal.transform.parent);
        Engine.Run(0.8f);
        Assert.Equal(7, crystal.transform.position.y);
        Assert.Null(GameObject.FindObjectOfType<Item>());
    }

    [Fact]
    public void ItemEffectMovesOnOnlyWhenTheBallLeaves()
    {
        GameObject itemEffect = GameObject.FindObjectOfType<ItemEffect>().gameObject;
        // A collider on another object comes first. Only after the ball's own collider is the
        // effect expected at y 4.
        itemEffect.SendMessage("OnTriggerExit", new GameObject("wall").AddComponent<Collider>());
        itemEffect.SendMessage("OnTriggerExit", Menu.ball.GetComponent<Collider>());
        Assert.Equal(4, itemEffect.transform.position.y);
    }

    [Fact]
    public void GameCenterSignsInAndReportsTheScore()
    {
        // Expects sign-in under the operating system's user name. The stub's LoadScores calls back
        // synchronously, so the assertion runs inside this test.
        IOSManager gameCenter = GameObject.FindObjectOfType<IOSManager>();
        gameCenter.SetLeaderboardScore(42);
        Assert.Equal(Environment.UserName, gameCenter.userName);
        Social.LoadScores("Score", scores => Assert.Equal(42, scores[0].value));
    }
}
