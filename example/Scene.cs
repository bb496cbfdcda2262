using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene and prefabs, as Unity would load them: camera, canvas, GameManager with
/// AudioManager, the content area, start and levels panels, the popups (parked off screen, always
/// active), TriggerEventSystem; and the prefabs GameManager clones into the content area.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        global::Build.boldFont = new TMP_FontAsset("Latin-Bold");
        global::Build.regularFont = new TMP_FontAsset("Latin-Regular");
        new GameObject("Main Camera").AddComponent<Camera>();
        var canvas = global::Build.Node("Canvas", null, 540, 960, 1080, 1920).transform;

        var gmObject = new GameObject("GameManager");
        var gm = gmObject.AddComponent<GameManager>();
        Audio(gmObject.AddComponent<AudioManager>());
        Fonts(gm);
        var content = global::Build.Node("content", canvas, 0, 0, 1080, 1920);
        var start = StartPanel(canvas);
        var levels = global::Build.Node("LevelsPanel", canvas, 0, 0, 1080, 1920);
        global::Build.Img("levelsBackground", levels.transform, 0, 0, 1080, 1920);
        var list = global::Build.Node("levelList", levels.transform, 0, 0, 1080, 1600);
        var coins = global::Build.Text("coins", canvas, 300, 780, "0", true);
        coins.raycastTarget = false;
        global::Build.Set(gm, "coinsTextField", coins);
        global::Build.Set(gm, "content", content.transform);
        global::Build.Set(gm, "startPanel", start);
        global::Build.Set(gm, "levelsPanel", levels);
        global::Build.Set(gm, "levelList", list.transform);

        global::Build.gameManager = gm;
        global::Build.giftPanel = GiftPanel(canvas);
        global::Build.skipLevelPanel = SkipLevelPanel(canvas);
        WatchAdPanel(canvas);
        var vip = VIPPanel(canvas);
        new GameObject("TriggerEventSystem").AddComponent<TriggerEventSystem>();

        gm.correctPrefab = global::Build.correctPrefab = Mark("correct");
        gm.wrongPrefab = global::Build.wrongPrefab = Mark("wrong");
        global::Build.wrongIcon = global::Build.Prefab("wrongIcon", 150, 150);
        global::Build.wrongIcon.AddComponent<Image>().sprite = global::Build.Sprite("wrongIcon");
        var levelButton = global::Build.Prefab("levelButton", 200, 200);
        levelButton.AddComponent<Image>();
        global::Build.Text("label", levelButton.transform).raycastTarget = false;
        global::Build.Set(gm, "levelButtonPrefab", levelButton.AddComponent<Button>());
        global::Build.Set(gm, "settingsPanelPrefab", SettingsPanel());
        global::Build.Set(gm, "shopPanelPrefab", ShopPanel(vip));
        global::Build.Set(gm, "wheelPanelPrefab", WheelPanel());
        global::Build.Set(gm, "levelPrefabs", new List<GameObject>
        {
            Levels.Level0(), Levels.Level1(), Levels.Level10(), Levels.Level11(), Levels.Level100(), Levels.Level101(),
            Levels.Level102(), Levels.Level103(), Levels.Level104(), Levels.Level106(), Levels.Level107(),
            Levels.Level108(), Levels.Level109(), Levels.Level110(), Levels.Level112(), Levels.Level113(),
        });
    }

    private static void Audio(AudioManager audio)
    {
        var effects = global::Build.Audio(global::Build.Node("effectsSource", audio.transform));
        var music = global::Build.Audio(global::Build.Node("musicSource", audio.transform), "music");
        music.loop = true;
        global::Build.Set(audio, "effectsSource", effects);
        global::Build.Set(audio, "musicSource", music);
        global::Build.Set(audio, "soundClips", new[] { global::Build.Clip("buttonClick"), global::Build.Clip("swish"), global::Build.Clip("getCouns") });
        global::Build.Set(audio, "snapClip", global::Build.Clip("snap"));
    }

    /// <summary>A font pair for every language; Arabic has its own.</summary>
    private static void Fonts(GameManager gm)
    {
        var arabicBold = new TMP_FontAsset("Arabic-Bold");
        var arabicRegular = new TMP_FontAsset("Arabic-Regular");
        foreach (Strings.Language lang in Enum.GetValues(typeof(Strings.Language)))
        {
            gm.fontsBold[lang] = lang == Strings.Language.AR ? arabicBold : global::Build.boldFont;
            gm.fontsregular[lang] = lang == Strings.Language.AR ? arabicRegular : global::Build.regularFont;
        }
    }

    private static GameObject StartPanel(Transform canvas)
    {
        var go = global::Build.Node("StartPanel", canvas, 0, 0, 1080, 1920);
        global::Build.Img("startBackground", go.transform, 0, 0, 1080, 1920);
        var panel = go.AddComponent<StartPanel>();
        panel.weeklyAvailablePanel = global::Build.Img("weeklyAvailablePanel", go.transform, 0, 300, 800, 400).gameObject;
        panel.weeklyDisclaimer = global::Build.Text("weeklyDisclaimer", panel.weeklyAvailablePanel.transform, 0, 120, "NEW").gameObject;
        panel.weeklyTextNormal = global::Build.Text("weeklyTextNormal", panel.weeklyAvailablePanel.transform, 0, 0, "A new weekly level is waiting").gameObject;
        panel.weeklyTextCompleted = global::Build.Text("weeklyTextCompleted", panel.weeklyAvailablePanel.transform, 0, 0, "Weekly level completed").gameObject;
        panel.readyButton = global::Build.Btn("readyButton", go.transform, 0, -400, 400, 150, "READY");
        return go;
    }

    /// <summary>A popup: full-screen root, a dim bg (hidden) and the popUp card with a close button.</summary>
    private static (T panel, RectTransform popUp) Popup<T>(Transform canvas, string closeMethod) where T : MonoBehaviour
    {
        var go = global::Build.Node(typeof(T).Name, canvas, 0, 0, 1080, 1920);
        var panel = go.AddComponent<T>();
        var bg = global::Build.Img("bg", go.transform, 0, 0, 1080, 1920);
        bg.gameObject.SetActive(false);
        var popUp = (RectTransform)global::Build.Img("popUp", go.transform, 0, 0, 900, 1000).transform;
        global::Build.OnClick(global::Build.Btn("closeButton", popUp, 380, 430, 100, 100, "X"), panel, closeMethod);
        global::Build.Set(panel, "bg", bg.gameObject);
        global::Build.Set(panel, "popUp", popUp);
        return (panel, popUp);
    }

    private static GiftPanel GiftPanel(Transform canvas)
    {
        var (gift, popUp) = Popup<GiftPanel>(canvas, nameof(global::GiftPanel.Close));
        global::Build.Audio(gift.gameObject, "giftOpen");
        var box = global::Build.Img("bgImage", popUp, 0, 100, 400, 400);
        var content = global::Build.Node("content", popUp, 0, -250);
        var claim = global::Build.Btn("skipButton", content.transform, 0, 0, 300, 120, "CLAIM");
        var particles = global::Build.Node("particles", popUp);
        particles.AddComponent<ParticleSystem>();
        particles.SetActive(false);
        global::Build.Set(gift, "comeBackTomorrow", global::Build.Text("comeBackTomorrow", popUp, 0, -250, "Come back tomorrow").gameObject);
        global::Build.Set(gift, "bgImage", box);
        global::Build.Set(gift, "spriteOpened", global::Build.Sprite("giftOpened"));
        global::Build.Set(gift, "spriteNormal", global::Build.Sprite("giftNormal"));
        global::Build.Set(gift, "particles", particles.GetComponent<ParticleSystem>());
        global::Build.Set(gift, "anim", popUp.gameObject.AddComponent<Animator>());
        global::Build.Set(gift, "skipButton", claim);
        global::Build.Set(gift, "content", content);
        global::Build.Set(gift, "giftUp", global::Build.Img("giftUp", box.transform, 0, 100).gameObject);
        global::Build.Set(gift, "giftDown", global::Build.Img("giftDown", box.transform, 0, -100).gameObject);
        global::Build.Set(gift, "costTextField", global::Build.Text("costTextField", content.transform, 0, 100));
        return gift;
    }

    private static SkipLevelPanel SkipLevelPanel(Transform canvas)
    {
        var (skip, popUp) = Popup<SkipLevelPanel>(canvas, nameof(global::SkipLevelPanel.Close));
        global::Build.Set(skip, "skipButton", global::Build.Btn("skipButton", popUp, 0, -250, 300, 120, "SKIP"));
        global::Build.Set(skip, "costTextField", global::Build.Text("costTextField", popUp, 0, 0));
        return skip;
    }

    private static void WatchAdPanel(Transform canvas)
    {
        var (watch, popUp) = Popup<WatchAdPanel>(canvas, nameof(global::WatchAdPanel.Close));
        global::Build.Set(watch, "skipButton", global::Build.Btn("watchButton", popUp, 0, -250, 300, 120, "WATCH"));
    }

    private static VIPPanel VIPPanel(Transform canvas)
    {
        var (vip, popUp) = Popup<VIPPanel>(canvas, nameof(global::VIPPanel.Close));
        vip.productId = "vip_subscription";
        vip.priceTextField = global::Build.Text("priceTextField", popUp, 0, 200, "$4.99 / week");
        vip.dislaimerTextField = global::Build.Text("dislaimerTextField", popUp, 0, 0, "Renews automatically");
        vip.privacyPolicyButton = global::Build.Btn("privacyPolicyButton", popUp, -200, -400, 300, 80);
        vip.termsOfUseButton = global::Build.Btn("termsOfUseButton", popUp, 200, -400, 300, 80);
        BuyButton("buyButton", popUp, 0, -250, vip.productId, vip, nameof(global::VIPPanel.OnPurchase));
        return vip;
    }

    /// <summary>A buy button: the click asks the billing stand-in; only a paid purchase calls target.method(argument).</summary>
    private static void BuyButton(string name, Transform parent, float x, float y, string productId, UnityEngine.Object target, string method, object argument = null)
    {
        var b = global::Build.Btn(name, parent, x, y, 300, 120);
        var purchase = b.gameObject.AddComponent<PurchaseButton>();
        purchase.productId = productId;
        purchase.onPurchaseComplete.AddPersistentListener(target, method, argument);
        global::Build.OnClick(b, purchase, nameof(PurchaseButton.Buy));
    }

    private static AutoDestroySelf Mark(string name)
    {
        var mark = global::Build.Prefab(name, 200, 200);
        mark.AddComponent<Image>().sprite = global::Build.Sprite(name);
        return mark.AddComponent<AutoDestroySelf>();
    }

    private static SettingsPanel SettingsPanel()
    {
        var root = global::Build.Prefab("SettingsPanel");
        global::Build.Img("settingsBackground", root.transform, 0, 0, 1080, 1920);
        var s = root.AddComponent<SettingsPanel>();
        string[] names = { "soundOnButton", "soundOffButton", "musicOnButton", "musicOffButton", "notificationOnButton", "notificationOffButton" };
        for (int i = 0; i < names.Length; i++)
            global::Build.Set(s, names[i], global::Build.Btn(names[i], root.transform, i % 2 == 0 ? -150 : 150, 500 - i / 2 * 150, 200, 100));
        global::Build.Set(s, "facebookBonusIcon", Social(root.transform, "facebookButton", -300, s, nameof(global::SettingsPanel.OpenFacebook)));
        global::Build.Set(s, "instagramkBonusIcon", Social(root.transform, "instagramButton", 0, s, nameof(global::SettingsPanel.OpenInstagram)));
        global::Build.Set(s, "shareBonusIcon", Social(root.transform, "shareButton", 300, s, nameof(global::SettingsPanel.Share)));
        global::Build.Set(s, "languageValueTextField", global::Build.Text("languageValueTextField", root.transform, 0, -150));
        var other = global::Build.Btn("otherGamesButton", root.transform, 0, -300, 300, 100);
        global::Build.OnClick(other, s, nameof(global::SettingsPanel.OpenOtherGames));
        global::Build.Set(s, "otherGamesButton", other.gameObject);
        global::Build.OnClick(global::Build.Btn("emailButton", root.transform, 0, -450, 300, 100), s, nameof(global::SettingsPanel.SendEmail));
        s.privacyPolicyButton = global::Build.Btn("privacyPolicyButton", root.transform, -200, -600, 300, 80);
        s.termsOfUseButton = global::Build.Btn("termsOfUseButton", root.transform, 200, -600, 300, 80);
        global::Build.OnClick(global::Build.Btn("closeButton", root.transform, 450, 800, 100, 100, "X"), s, nameof(global::SettingsPanel.Close));
        foreach (var sprite in new[] { "onButtonEnabledSprite", "onButtonDisabledSprite", "offButtonEnabledSprite", "offButtonDisabledSprite" })
            global::Build.Set(s, sprite, global::Build.Sprite(sprite));
        return s;
    }

    /// <summary>A social button wired to method, with its bonus icon as a child.</summary>
    private static GameObject Social(Transform parent, string name, float x, UnityEngine.Object target, string method)
    {
        var b = global::Build.Btn(name, parent, x, 150, 200, 100);
        global::Build.OnClick(b, target, method);
        var icon = global::Build.Img(name.Replace("Button", "BonusIcon"), b.transform, 60, 40, 60, 60);
        icon.raycastTarget = false;
        return icon.gameObject;
    }

    private static ShopPanel ShopPanel(VIPPanel vip)
    {
        var root = global::Build.Prefab("ShopPanel");
        global::Build.Img("shopBackground", root.transform, 0, 0, 1080, 1920);
        var shop = root.AddComponent<ShopPanel>();
        var vipButton = global::Build.Btn("vipButton", root.transform, 0, 600, 400, 120, "VIP");
        global::Build.OnClick(vipButton, shop, nameof(global::ShopPanel.OpenVIPPanel));
        BuyButton("removeAdsButton", root.transform, 0, 400, "remove_ads", shop, nameof(global::ShopPanel.PurchasedRemoveAds));
        var removeAds = GameObject.Find("removeAdsButton") ?? root.transform.GetChild(root.transform.childCount - 1).gameObject;
        int[] packs = { 250, 500, 1000, 2500 };
        for (int i = 0; i < packs.Length; i++)
            BuyButton("buy" + packs[i] + "Button", root.transform, i % 2 == 0 ? -220 : 220, 150 - i / 2 * 200, "coins_" + packs[i], shop, nameof(global::ShopPanel.PurchaseCoins), packs[i]);
        var offerwall = global::Build.Btn("offerwallButton", root.transform, 0, -300, 300, 100);
        global::Build.Set(shop, "facebookBonusIcon", Social(root.transform, "facebookButton", -200, shop, nameof(global::ShopPanel.OpenFacebook)));
        global::Build.Set(shop, "instagramkBonusIcon", Social(root.transform, "instagramButton", 200, shop, nameof(global::ShopPanel.OpenInstagram)));
        global::Build.Set(shop, "vipButton", vipButton);
        global::Build.Set(shop, "removeAdsButton", removeAds.GetComponent<Button>());
        global::Build.Set(shop, "offerwallButtun", offerwall);
        global::Build.Set(shop, "offerwallButton", offerwall.gameObject);
        global::Build.Set(shop, "removeAdsTextField", global::Build.Text("removeAdsTextField", removeAds.transform, 0, 0, "REMOVE ADS"));
        global::Build.Set(shop, "VIPPanel", vip);
        global::Build.OnClick(global::Build.Btn("closeButton", root.transform, 450, 800, 100, 100, "X"), shop, nameof(global::ShopPanel.Close));
        return shop;
    }

    private static WheelPanel WheelPanel()
    {
        var root = global::Build.Prefab("WheelPanel");
        global::Build.Img("wheelBackground", root.transform, 0, 0, 1080, 1920);
        var w = root.AddComponent<WheelPanel>();
        w.spinAudio = global::Build.Clip("spin");
        w.giftAudio = global::Build.Clip("gift");
        w.wheel = global::Build.Img("wheel", root.transform, 0, 300, 800, 800).transform;
        w.spinButton = global::Build.Btn("spinButton", root.transform, 0, -300, 400, 150);
        w.spinButtonTextField = global::Build.Text("spinButtonTextField", w.spinButton.transform, 0, 0, "SPIN", true);
        w.skipButtom = global::Build.Btn("skipButtom", root.transform, 0, -500, 300, 100);
        w.skipButtonTextField = global::Build.Text("skipButtonTextField", w.skipButtom.transform, 0, 0, "SKIP");
        w.bonusField = global::Build.Img("bonusField", root.transform, 0, 300, 500, 300).transform;
        w.bonusTextField = global::Build.Text("bonusTextField", w.bonusField, 0, 0, "", true);
        w.timerField = global::Build.Text("timerField", w.bonusField, 0, -100);
        foreach (var t in new[] { w.spinButtonTextField, w.skipButtonTextField, w.bonusTextField, w.timerField }) t.raycastTarget = false;
        return w;
    }
}
