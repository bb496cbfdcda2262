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
    public static void Load()
    {
        Build.boldFont = new TMP_FontAsset("Latin-Bold");
        Build.regularFont = new TMP_FontAsset("Latin-Regular");
        new GameObject("Main Camera").AddComponent<Camera>();
        var canvas = Build.Node("Canvas", null, 540, 960, 1080, 1920).transform;

        var gmObject = new GameObject("GameManager");
        var gm = gmObject.AddComponent<GameManager>();
        Audio(gmObject.AddComponent<AudioManager>());
        Fonts(gm);
        var content = Build.Node("content", canvas, 0, 0, 1080, 1920);
        var start = StartPanel(canvas);
        var levels = Build.Node("LevelsPanel", canvas, 0, 0, 1080, 1920);
        Build.Img("levelsBackground", levels.transform, 0, 0, 1080, 1920);
        var list = Build.Node("levelList", levels.transform, 0, 0, 1080, 1600);
        var coins = Build.Text("coins", canvas, 300, 780, "0", true);
        coins.raycastTarget = false;
        Build.Set(gm, "coinsTextField", coins);
        Build.Set(gm, "content", content.transform);
        Build.Set(gm, "startPanel", start);
        Build.Set(gm, "levelsPanel", levels);
        Build.Set(gm, "levelList", list.transform);

        Build.gameManager = gm;
        Build.giftPanel = GiftPanel(canvas);
        Build.skipLevelPanel = SkipLevelPanel(canvas);
        WatchAdPanel(canvas);
        var vip = VIPPanel(canvas);
        new GameObject("TriggerEventSystem").AddComponent<TriggerEventSystem>();

        gm.correctPrefab = Build.correctPrefab = Mark("correct");
        gm.wrongPrefab = Build.wrongPrefab = Mark("wrong");
        Build.wrongIcon = Build.Prefab("wrongIcon", 150, 150);
        Build.wrongIcon.AddComponent<Image>().sprite = Build.Sprite("wrongIcon");
        var levelButton = Build.Prefab("levelButton", 200, 200);
        levelButton.AddComponent<Image>();
        Build.Text("label", levelButton.transform).raycastTarget = false;
        Build.Set(gm, "levelButtonPrefab", levelButton.AddComponent<Button>());
        Build.Set(gm, "settingsPanelPrefab", SettingsPanel());
        Build.Set(gm, "shopPanelPrefab", ShopPanel(vip));
        Build.Set(gm, "wheelPanelPrefab", WheelPanel());
        Build.Set(gm, "levelPrefabs", new List<GameObject>
        {
            Levels.Level0(), Levels.Level1(), Levels.Level10(), Levels.Level11(), Levels.Level100(), Levels.Level101(),
            Levels.Level102(), Levels.Level103(), Levels.Level104(), Levels.Level106(), Levels.Level107(),
            Levels.Level108(), Levels.Level109(), Levels.Level110(), Levels.Level112(), Levels.Level113(),
        });
    }

    private static void Audio(AudioManager audio)
    {
        var effects = Build.Audio(Build.Node("effectsSource", audio.transform));
        var music = Build.Audio(Build.Node("musicSource", audio.transform), "music");
        music.loop = true;
        Build.Set(audio, "effectsSource", effects);
        Build.Set(audio, "musicSource", music);
        Build.Set(audio, "soundClips", new[] { Build.Clip("buttonClick"), Build.Clip("swish"), Build.Clip("getCouns") });
        Build.Set(audio, "snapClip", Build.Clip("snap"));
    }

    /// <summary>A font pair for every language; Arabic has its own.</summary>
    private static void Fonts(GameManager gm)
    {
        var arabicBold = new TMP_FontAsset("Arabic-Bold");
        var arabicRegular = new TMP_FontAsset("Arabic-Regular");
        foreach (Strings.Language lang in Enum.GetValues(typeof(Strings.Language)))
        {
            gm.fontsBold[lang] = lang == Strings.Language.AR ? arabicBold : Build.boldFont;
            gm.fontsregular[lang] = lang == Strings.Language.AR ? arabicRegular : Build.regularFont;
        }
    }

    private static GameObject StartPanel(Transform canvas)
    {
        var go = Build.Node("StartPanel", canvas, 0, 0, 1080, 1920);
        Build.Img("startBackground", go.transform, 0, 0, 1080, 1920);
        var panel = go.AddComponent<StartPanel>();
        panel.weeklyAvailablePanel = Build.Img("weeklyAvailablePanel", go.transform, 0, 300, 800, 400).gameObject;
        panel.weeklyDisclaimer = Build.Text("weeklyDisclaimer", panel.weeklyAvailablePanel.transform, 0, 120, "NEW").gameObject;
        panel.weeklyTextNormal = Build.Text("weeklyTextNormal", panel.weeklyAvailablePanel.transform, 0, 0, "A new weekly level is waiting").gameObject;
        panel.weeklyTextCompleted = Build.Text("weeklyTextCompleted", panel.weeklyAvailablePanel.transform, 0, 0, "Weekly level completed").gameObject;
        panel.readyButton = Build.Btn("readyButton", go.transform, 0, -400, 400, 150, "READY");
        return go;
    }

    /// <summary>A popup: full-screen root, a dim bg (hidden) and the popUp card with a close button.</summary>
    private static (T panel, RectTransform popUp) Popup<T>(Transform canvas, string closeMethod) where T : MonoBehaviour
    {
        var go = Build.Node(typeof(T).Name, canvas, 0, 0, 1080, 1920);
        var panel = go.AddComponent<T>();
        var bg = Build.Img("bg", go.transform, 0, 0, 1080, 1920);
        bg.gameObject.SetActive(false);
        var popUp = (RectTransform)Build.Img("popUp", go.transform, 0, 0, 900, 1000).transform;
        Build.OnClick(Build.Btn("closeButton", popUp, 380, 430, 100, 100, "X"), panel, closeMethod);
        Build.Set(panel, "bg", bg.gameObject);
        Build.Set(panel, "popUp", popUp);
        return (panel, popUp);
    }

    private static GiftPanel GiftPanel(Transform canvas)
    {
        var (gift, popUp) = Popup<GiftPanel>(canvas, nameof(global::GiftPanel.Close));
        Build.Audio(gift.gameObject, "giftOpen");
        var box = Build.Img("bgImage", popUp, 0, 100, 400, 400);
        var content = Build.Node("content", popUp, 0, -250);
        var claim = Build.Btn("skipButton", content.transform, 0, 0, 300, 120, "CLAIM");
        var particles = Build.Node("particles", popUp);
        particles.AddComponent<ParticleSystem>();
        particles.SetActive(false);
        Build.Set(gift, "comeBackTomorrow", Build.Text("comeBackTomorrow", popUp, 0, -250, "Come back tomorrow").gameObject);
        Build.Set(gift, "bgImage", box);
        Build.Set(gift, "spriteOpened", Build.Sprite("giftOpened"));
        Build.Set(gift, "spriteNormal", Build.Sprite("giftNormal"));
        Build.Set(gift, "particles", particles.GetComponent<ParticleSystem>());
        Build.Set(gift, "anim", popUp.gameObject.AddComponent<Animator>());
        Build.Set(gift, "skipButton", claim);
        Build.Set(gift, "content", content);
        Build.Set(gift, "giftUp", Build.Img("giftUp", box.transform, 0, 100).gameObject);
        Build.Set(gift, "giftDown", Build.Img("giftDown", box.transform, 0, -100).gameObject);
        Build.Set(gift, "costTextField", Build.Text("costTextField", content.transform, 0, 100));
        return gift;
    }

    private static SkipLevelPanel SkipLevelPanel(Transform canvas)
    {
        var (skip, popUp) = Popup<SkipLevelPanel>(canvas, nameof(global::SkipLevelPanel.Close));
        Build.Set(skip, "skipButton", Build.Btn("skipButton", popUp, 0, -250, 300, 120, "SKIP"));
        Build.Set(skip, "costTextField", Build.Text("costTextField", popUp, 0, 0));
        return skip;
    }

    private static void WatchAdPanel(Transform canvas)
    {
        var (watch, popUp) = Popup<WatchAdPanel>(canvas, nameof(global::WatchAdPanel.Close));
        Build.Set(watch, "skipButton", Build.Btn("watchButton", popUp, 0, -250, 300, 120, "WATCH"));
    }

    private static VIPPanel VIPPanel(Transform canvas)
    {
        var (vip, popUp) = Popup<VIPPanel>(canvas, nameof(global::VIPPanel.Close));
        vip.productId = "vip_subscription";
        vip.priceTextField = Build.Text("priceTextField", popUp, 0, 200, "$4.99 / week");
        vip.dislaimerTextField = Build.Text("dislaimerTextField", popUp, 0, 0, "Renews automatically");
        vip.privacyPolicyButton = Build.Btn("privacyPolicyButton", popUp, -200, -400, 300, 80);
        vip.termsOfUseButton = Build.Btn("termsOfUseButton", popUp, 200, -400, 300, 80);
        BuyButton("buyButton", popUp, 0, -250, vip.productId, vip, nameof(global::VIPPanel.OnPurchase));
        return vip;
    }

    /// <summary>A buy button: the click asks the billing stand-in; only a paid purchase calls target.method(argument).</summary>
    private static Button BuyButton(string name, Transform parent, float x, float y, string productId, UnityEngine.Object target, string method, object argument = null)
    {
        var b = Build.Btn(name, parent, x, y, 300, 120);
        var purchase = b.gameObject.AddComponent<PurchaseButton>();
        purchase.productId = productId;
        purchase.onPurchaseComplete.AddPersistentListener(target, method, argument);
        Build.OnClick(b, purchase, nameof(PurchaseButton.Buy));
        return b;
    }

    private static AutoDestroySelf Mark(string name)
    {
        var mark = Build.Prefab(name, 200, 200);
        mark.AddComponent<Image>().sprite = Build.Sprite(name);
        return mark.AddComponent<AutoDestroySelf>();
    }

    private static SettingsPanel SettingsPanel()
    {
        var root = Build.Prefab("SettingsPanel");
        Build.Img("settingsBackground", root.transform, 0, 0, 1080, 1920);
        var s = root.AddComponent<SettingsPanel>();
        string[] names = { "soundOnButton", "soundOffButton", "musicOnButton", "musicOffButton", "notificationOnButton", "notificationOffButton" };
        for (int i = 0; i < names.Length; i++)
            Build.Set(s, names[i], Build.Btn(names[i], root.transform, i % 2 == 0 ? -150 : 150, 500 - i / 2 * 150, 200, 100));
        Build.Set(s, "facebookBonusIcon", Social(root.transform, "facebookButton", -300, 0, s, nameof(global::SettingsPanel.OpenFacebook)));
        Build.Set(s, "instagramkBonusIcon", Social(root.transform, "instagramButton", 0, 0, s, nameof(global::SettingsPanel.OpenInstagram)));
        Build.Set(s, "shareBonusIcon", Social(root.transform, "shareButton", 300, 0, s, nameof(global::SettingsPanel.Share)));
        Build.Set(s, "languageValueTextField", Build.Text("languageValueTextField", root.transform, 0, -150));
        var other = Build.Btn("otherGamesButton", root.transform, 0, -300, 300, 100);
        Build.OnClick(other, s, nameof(global::SettingsPanel.OpenOtherGames));
        Build.Set(s, "otherGamesButton", other.gameObject);
        Build.OnClick(Build.Btn("emailButton", root.transform, 0, -450, 300, 100), s, nameof(global::SettingsPanel.SendEmail));
        s.privacyPolicyButton = Build.Btn("privacyPolicyButton", root.transform, -200, -600, 300, 80);
        s.termsOfUseButton = Build.Btn("termsOfUseButton", root.transform, 200, -600, 300, 80);
        Build.OnClick(Build.Btn("closeButton", root.transform, 450, 800, 100, 100, "X"), s, nameof(global::SettingsPanel.Close));
        foreach (var sprite in new[] { "onButtonEnabledSprite", "onButtonDisabledSprite", "offButtonEnabledSprite", "offButtonDisabledSprite" })
            Build.Set(s, sprite, Build.Sprite(sprite));
        return s;
    }

    /// <summary>A social button wired to method, with its bonus icon as a child.</summary>
    private static GameObject Social(Transform parent, string name, float x, float y, UnityEngine.Object target, string method)
    {
        var b = Build.Btn(name, parent, x, y, 200, 100);
        Build.OnClick(b, target, method);
        var icon = Build.Img(name.Replace("Button", "BonusIcon"), b.transform, 60, 40, 60, 60);
        icon.raycastTarget = false;
        return icon.gameObject;
    }

    private static ShopPanel ShopPanel(VIPPanel vip)
    {
        var root = Build.Prefab("ShopPanel");
        Build.Img("shopBackground", root.transform, 0, 0, 1080, 1920);
        var shop = root.AddComponent<ShopPanel>();
        var vipButton = Build.Btn("vipButton", root.transform, 0, 600, 400, 120, "VIP");
        Build.OnClick(vipButton, shop, nameof(global::ShopPanel.OpenVIPPanel));
        var removeAds = BuyButton("removeAdsButton", root.transform, 0, 400, "remove_ads", shop, nameof(global::ShopPanel.PurchasedRemoveAds));
        int[] packs = { 250, 500, 1000, 2500 };
        for (int i = 0; i < packs.Length; i++)
            BuyButton("buy" + packs[i] + "Button", root.transform, i % 2 == 0 ? -220 : 220, 150 - i / 2 * 200, "coins_" + packs[i], shop, nameof(global::ShopPanel.PurchaseCoins), packs[i]);
        var offerwall = Build.Btn("offerwallButton", root.transform, 0, -300, 300, 100);
        Build.Set(shop, "facebookBonusIcon", Social(root.transform, "facebookButton", -200, -450, shop, nameof(global::ShopPanel.OpenFacebook)));
        Build.Set(shop, "instagramkBonusIcon", Social(root.transform, "instagramButton", 200, -450, shop, nameof(global::ShopPanel.OpenInstagram)));
        Build.Set(shop, "vipButton", vipButton);
        Build.Set(shop, "removeAdsButton", removeAds);
        Build.Set(shop, "offerwallButtun", offerwall);
        Build.Set(shop, "offerwallButton", offerwall.gameObject);
        Build.Set(shop, "removeAdsTextField", Build.Text("removeAdsTextField", removeAds.transform, 0, 0, "REMOVE ADS"));
        Build.Set(shop, "VIPPanel", vip);
        Build.OnClick(Build.Btn("closeButton", root.transform, 450, 800, 100, 100, "X"), shop, nameof(global::ShopPanel.Close));
        return shop;
    }

    private static WheelPanel WheelPanel()
    {
        var root = Build.Prefab("WheelPanel");
        Build.Img("wheelBackground", root.transform, 0, 0, 1080, 1920);
        var w = root.AddComponent<WheelPanel>();
        w.spinAudio = Build.Clip("spin");
        w.giftAudio = Build.Clip("gift");
        w.wheel = Build.Img("wheel", root.transform, 0, 300, 800, 800).transform;
        w.spinButton = Build.Btn("spinButton", root.transform, 0, -300, 400, 150);
        w.spinButtonTextField = Build.Text("spinButtonTextField", w.spinButton.transform, 0, 0, "SPIN", true);
        w.skipButtom = Build.Btn("skipButtom", root.transform, 0, -500, 300, 100);
        w.skipButtonTextField = Build.Text("skipButtonTextField", w.skipButtom.transform, 0, 0, "SKIP");
        w.bonusField = Build.Img("bonusField", root.transform, 0, 300, 500, 300).transform;
        w.bonusTextField = Build.Text("bonusTextField", w.bonusField, 0, 0, "", true);
        w.timerField = Build.Text("timerField", w.bonusField, 0, -100);
        foreach (var t in new[] { w.spinButtonTextField, w.skipButtonTextField, w.bonusTextField, w.timerField }) t.raycastTarget = false;
        return w;
    }
}
