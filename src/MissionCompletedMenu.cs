/*
 * Win screen: on activation it counts the Win achievement and refreshes objectives, and when the
 * star count-down completes it animates the reward from 0 to the mission's reward with a ticking
 * sound. SetStars sets how many stars to count and starts after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionCompletedMenu : MonoBehaviour, IMenuActive
{
    public Objectives objectives;
    public Text currentTime;
    public Text yourBestTime;
    public Text WorldRecordTime;
    public Text reward;

    public CountDownUI stars;

    private Tweener tweener;
    public AudioClip audioClip;

    private float total;
    private int fromAmount;
    private string money;

    private float soundDelay = 1;

    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.Win, 1, false);
        objectives.SetObjectives();

        stars.OnComplete += CountAnim;
    }

    public void SetStars(int value)
    {
        // A value of 0 or a missing stars object starts no count-down.
        if (stars == null || value == 0)
        {
            return;
        }

        stars.stopAt = value;

        DOVirtual.DelayedCall(1f, stars.StartCountDown);
    }

 
    public void CountAnim()
    {
        fromAmount = 0;
        PlayMoneyEffect(fromAmount, GameManager.instance.currentMissions.reward);
    }
    public void CountAdAnim(int amount)
    {
        PlayMoneyEffect(fromAmount, amount);
    }

    void PlayMoneyEffect(int from, int amount)
    {
        if (tweener != null)
        {
            tweener.Kill();
        }

        // SetUpdate(true) runs the tween on unscaled time, so it keeps counting even when
        // timeScale is 0.
        tweener = DOTween.To(x => total = x, from, amount, 1f).SetUpdate(true).OnUpdate(() =>
        {
            money = UtilityFunctions.ConvertToMoney((int)total);

            if (reward != null)
            {
                reward.text = money;
            }

            soundDelay += Time.unscaledDeltaTime;

            // soundDelay starts at 1, so the first update ticks at once, then at most once per 0.1
            // unscaled seconds.
            if (soundDelay > 0.1f)
            {
                AudioManager.instance.PlayOneShot(audioClip, 1, AudioManager.AudioType.FX);
                soundDelay = 0;
            }
        });
    }
}
