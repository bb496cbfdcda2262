/*
 * Runs a reward wheel shown between levels. It offers a spin through a rewarded ad, or a skip
 * button that opens the next level. A spin picks a segment by weight and rotates the wheel to it.
 * When the rotation ends, GiveReward shows the prize, grants coins or stores an expiry time, and
 * then either offers another spin or moves on. The static instance and the weights array are
 * shared state, and the Test methods change them in place.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class WheelPanel : MonoBehaviour
{

    /// <summary>
    /// One weight per Reward value, in enum order, so the array index, the enum value and the wheel
    /// segment all match; its length must stay 8.
    /// </summary>
    public float[] weights = new float[] { 1f, 0.1f, 1f, 0.2f, 1f, 0.1f, 1f, 0.2f };
    public enum Reward { coin20, vip, coin30, sale10, coin40, sale50, coin50, sale20 };

    public static List<Strings.Language> supportedLanguages = new List<Strings.Language>() {
                    Strings.Language.EN, Strings.Language.TR, Strings.Language.ES,   Strings.Language.PT,
                    Strings.Language.DE, Strings.Language.FR, Strings.Language.IT,   Strings.Language.RU,
                    Strings.Language.CNS,Strings.Language.VN, Strings.Language.KR,   Strings.Language.PL,
                    Strings.Language.JP, Strings.Language.TH, Strings.Language.IN,   Strings.Language.MS, Strings.Language.AR, 
                    Strings.Language.CZ };

    public AudioClip spinAudio;
    public AudioClip giftAudio;
    public Transform wheel;
    public int turns = 5;
    public float dur = 3.0f;
    public Ease ease = Ease.InQuint;
    public float overShoot = 1.0f;
    public Button spinButton;
    public TextMeshProUGUI spinButtonTextField;
    public Button skipButtom;
    public TextMeshProUGUI skipButtonTextField;
    public Transform bonusField;
    public TextMeshProUGUI bonusTextField;
    public TextMeshProUGUI timerField;
    /// <summary>
    /// Lifetimes of the VIP and sale rewards, added to the current time when the reward is stored.
    /// </summary>
    private TimeSpan VIPDur = TimeSpan.FromMinutes(10);
    private TimeSpan saleDur = TimeSpan.FromMinutes(60);

    public static WheelPanel instance;


    /// <summary>
    /// Weighted pick: draws a number up to the total weight and returns the first index whose
    /// running sum reaches it. With the default weights the total is 4.6, and a draw of 1.05 passes
    /// 1.0 at index 0 and reaches 1.1 at index 1, so it returns vip. An empty array gives a total
    /// of 0, the loop never runs, and the result is 0.
    /// </summary>
    public int GetRandom(float[] weights)
    {
        float total = 0;
        float sum = 0;

        for (int i = 0; i < weights.Length; i++)
            total += weights[i];

        float random = UnityEngine.Random.Range(0.0f, total);

        for (int i = 0; i < weights.Length; i++)
        {
            sum += weights[i];
            if (sum >= random)
                return i;
        }

        return 0;
    }

    public void TestVIP()
    {
        // Skews the shared weights so vip dominates, about 10000 of a 10008.3 total, and shortens
        // its lifetime; the change lasts for this component's life.
        VIPDur = TimeSpan.FromMinutes(3);
        weights[(int)Reward.vip] = 10000;
        weights[(int)Reward.sale20] = 4;
    }

    public void TestSale()
    {
        // Makes sale20 dominate with weight 4000 and shortens the sale lifetime.
        saleDur = TimeSpan.FromMinutes(3);
        weights[(int)Reward.vip] = 1;
        weights[(int)Reward.sale20] = 4000;
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        // Clears listeners, including any set in the inspector, so each button runs only the
        // handler added here.
        skipButtom.onClick.RemoveAllListeners();
        skipButtom.onClick.AddListener(() => {
            // Both buttons are disabled before leaving, so a second click cannot open a level
            // twice.
            skipButtom.interactable = spinButton.interactable = false;
            Continue();
        });
        skipButtom.interactable = false;
        // The skip label starts transparent and becomes clickable after 2 seconds, then fades in
        // over 1 second.
        skipButtonTextField.color = new Color(0, 0, 0, 0);
        this.WaitAndDo(2, () => {
            skipButtom.interactable = true;
            skipButtonTextField.DOColor(new Color(0, 0, 0, 1), 1).SetEase(Ease.Linear);
        });
        
        spinButton.onClick.RemoveAllListeners();
        spinButton.onClick.AddListener(() => {
            // A spin click only asks GameManager to show a rewarded ad of the wheel type; it does
            // not spin here.
            GameManager.instance.ShowRewarded(GameManager.RewardedType.wheel);
        });
    }

    public void Spin()
    {
        Spin(GetRandom(weights));
    }

    public void Spin(int val)
    {
        // Hides the prize and both buttons while the wheel turns, so a spin cannot be restarted
        // mid-rotation.
        spinAudio.Play();
        bonusField.localScale = Vector3.zero;
        spinButton.gameObject.SetActive(false);
        skipButtom.gameObject.SetActive(false);

        Strings.SetText(spinButtonTextField, Strings.cur["reward_wheel_spin_again"]);
        // Kills any running tween and resets the angle first, so a leftover tween cannot keep
        // turning or grant its own reward, and each spin starts from segment 0.
        wheel.DOKill();
        wheel.localRotation = Quaternion.identity;
        // Each of the 8 segments spans 45 degrees. With turns 5 and val 3 this gives 1845 degrees,
        // applied clockwise by the negative sign and turned in full, not by the shortest path.
        var rot = 360f * turns + 45 * val;
        wheel.DOLocalRotate(Vector3.forward * -rot, dur, RotateMode.FastBeyond360).SetEase(ease, overShoot).SetId(wheel).OnComplete(() => {
            // The segment index becomes the reward, cast directly to the enum.
            GiveReward((Reward)val);
        });
    }

    public void GiveReward(Reward reward)
    {
        // Sets the prize label and timer text at once, but the reward itself is only granted once
        // the scale-in finishes.
        if (reward == Reward.coin20)
        {
            Strings.SetText(bonusTextField, "<sprite=0>+25");
            timerField.gameObject.SetActive(false);
        }
        else if (reward == Reward.coin30)
        {
            Strings.SetText(bonusTextField, "<sprite=0>+30");
            timerField.gameObject.SetActive(false);
        }
        else if (reward == Reward.coin40)
        {
            Strings.SetText(bonusTextField, "<sprite=0>+40");
            timerField.gameObject.SetActive(false);
        }
        else if (reward == Reward.coin50)
        {
            Strings.SetText(bonusTextField, "<sprite=0>+50");
            timerField.gameObject.SetActive(false);
        }
        else if (reward == Reward.sale10)
        {
            Strings.SetText(bonusTextField, String.Format(Strings.cur["reward_wheel_1_day_hint2"], 10));
            timerField.gameObject.SetActive(true);
            timerField.text = "60:00";
        }
        else if (reward == Reward.sale20)
        {
            Strings.SetText(bonusTextField, String.Format(Strings.cur["reward_wheel_1_day_hint2"], 20));
            timerField.gameObject.SetActive(true);
            timerField.text = "60:00";
        }
        else if (reward == Reward.sale50)
        {
            Strings.SetText(bonusTextField, String.Format(Strings.cur["reward_wheel_1_day_hint2"], 50));
            timerField.gameObject.SetActive(true);
            timerField.text = "60:00";
        }
        else if (reward == Reward.vip)
        {
            Strings.SetText(bonusTextField, "VIP");
            timerField.gameObject.SetActive(true);
            timerField.text = "10:00";
        }

        
        // After a 1 second pop-in, waits 3 seconds, then offers another spin if a rewarded ad is
        // ready, or else opens the next level.
        bonusField.DOScale(1, 1).SetEase(Ease.OutBack).OnComplete(() => {
            this.WaitAndDo(3, () => {
                if (GameManager.instance.IsRewardedReady())
                {
                    bonusField.DOScale(0, 0.5f).OnComplete(() => {
                        spinButton.gameObject.SetActive(true);
                        skipButtom.gameObject.SetActive(true);
                    });
                    
                    
                }
                else
                    Continue();
            });

            if (reward == Reward.sale10 || reward == Reward.sale20 || reward == Reward.sale50)
            {
                // Counts the timer display down one second at a time during the same 3 second
                // pause, starting from the full duration shown above.
                timerField.text = "59:59";

                this.WaitAndDo(1, () => {
                    timerField.text = "59:58";
                });

                this.WaitAndDo(2, () => {
                    timerField.text = "59:57";
                });

                this.WaitAndDo(3, () => {
                    timerField.text = "59:56";
                });
                
            }
            else if (reward == Reward.vip)
            {
                timerField.text = "09:59";

                this.WaitAndDo(1, () => {
                    timerField.text = "09:58";
                });

                this.WaitAndDo(2, () => {
                    timerField.text = "09:57";
                });

                this.WaitAndDo(3, () => {
                    timerField.text = "09:56";
                });
            }

            giftAudio.Play();
            // Coins are added to GameManager, while the timed rewards are stored as an expiry
            // DateTime through PlayerPrefsExtended.
            if (reward == Reward.coin20)
                GameManager.instance.coins += 25;
            else if (reward == Reward.coin30)
                GameManager.instance.coins += 30;
            else if (reward == Reward.coin40)
                GameManager.instance.coins += 40;
            else if (reward == Reward.coin50)
                GameManager.instance.coins += 50;
            else if (reward == Reward.sale10)
                PlayerPrefsExtended.SetDateTime("hint_sale10_until", DateTime.Now + saleDur);
            else if (reward == Reward.sale20)
                PlayerPrefsExtended.SetDateTime("hint_sale20_until", DateTime.Now + saleDur);
            else if (reward == Reward.sale50)
                PlayerPrefsExtended.SetDateTime("hint_sale50_until", DateTime.Now + saleDur);
            else if (reward == Reward.vip)
            {
                PlayerPrefsExtended.SetDateTime("temp_vip_until", DateTime.Now + VIPDur);
                // Notifies listeners of ShopPanel.AdsRemovedEvent after the VIP expiry is stored;
                // the null check skips the call when no listeners are attached.
                ShopPanel.AdsRemovedEvent?.Invoke();
            }
        });
    }

    

    private void Continue()
    {
        // Leaves the wheel by opening the level after GameManager's current one.
        GameManager.instance.OpenLevel(GameManager.instance.currentLevel + 1);
    }

    void OnDestroy()
    {
    }
}
