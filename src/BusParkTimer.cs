/*
 * Extends the park timer so that a bus stop fills its indicator by passenger movement instead of
 * time. StartTimer hooks Counter to the bus's enter and exit callbacks. Each call to Counter picks
 * a progress sprite. Reaching full progress schedules the fade, which shows the final sprite,
 * fires onComplete and resets the timer state.
 */
using DG.Tweening;
using UnityEngine;
using WelbeVel;

public class BusParkTimer : ParkTimer
{
    protected BusPlayer busPlayer;
    protected int oldspritesIndex;
    public bool countPassengers;

    public override void StartTimer()
    {
        if (countPassengers)
        {
            busPlayer = (BusPlayer)GameManager.instance.currentCar;
            if (!isCounting)
            {
                image.color = Color.white;
                isCounting = true;
                // Plain assignment replaces any handler already stored on these callbacks rather
                // than adding to it.
                busPlayer.OnEnterBus = Counter;
                busPlayer.OnExitBus = Counter;
            }
        }
        else
        {
            base.StartTimer();
        }
    }

    protected virtual void PlayFadeEffect()
    {
        // The last sprite is kept for completion; Counter only picks from the others.
        image.sprite = timeSprites[timeSprites.Length - 1];

        tweens[0] = image.DOFade(0, 0.5f);
        tweens[1] = image.transform.DOScale(1.5f, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            image.color = Color.white;
            transform.localScale = oldScale;
            isCounting = false;
            // Resetting count and isCounting once the fade ends readies the timer for the next
            // stop.
            count = 0;
            image.sprite = timeSprites[0];
        });

        AudioManager.instance.PlayOneShot(completeSound, 1, AudioManager.AudioType.FX);

        if (onComplete != null)
        {
            onComplete();
        }
    }

    protected virtual void Counter()
    {
        BusStop busStop = (BusStop)GameManager.instance.currentMissions.currentParkSpot;
        float fillAmount = 0;
        int spritesIndex = 0;

        switch (busPlayer.busState)
        {
            case BusPlayer.BusState.LoadPassengers:
                // count is the number of earlier calls, so with 5 passengers the fifth call gives
                // 4 / 4 = 1. A stop with one passenger or none completes at once.
                fillAmount = busStop.AiSpawn.total > 1 ? (float)count / (busStop.AiSpawn.total - 1) : 1;
                spritesIndex = Mathf.RoundToInt(fillAmount * (timeSprites.Length - 2));
                count++;
                image.sprite = timeSprites[spritesIndex];
                if (fillAmount >= 1)
                {
                    DOVirtual.DelayedCall(1, PlayFadeEffect, true);
                }
                break;

            case BusPlayer.BusState.UnloadPassengers:
                // On the first unload call, count latches the passengers aboard as the
                // denominator. With count 4 and 3 aboard, the fill is 1 - 2/4 = 0.5.
                count = count == 0 ? busPlayer.TotalPassengersInBus() : count;
                fillAmount = (busPlayer.TotalPassengersInBus() - 1f) / count;
                fillAmount = 1 - fillAmount;
                spritesIndex = Mathf.RoundToInt(fillAmount * (timeSprites.Length - 2));
                image.sprite = timeSprites[spritesIndex];
                if (fillAmount >= 1)
                {
                    DOVirtual.DelayedCall(1, PlayFadeEffect, true);
                }
                break;
        }

        if (oldspritesIndex != spritesIndex)
        {
            AudioManager.instance.PlayOneShot(tickSound, 1, AudioManager.AudioType.FX);
        }
        oldspritesIndex = spritesIndex;
    }
}
