using System.Collections;
using System.Collections.Generic;
using System.Timers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Timer = System.Timers.Timer;

/// <summary>
/// Class for controlling UI timer logic when parking in P mode
/// </summary>
public class ParkTimer : MonoBehaviour
{
    public bool isCounting { get; protected set; }
    
    /// <summary>
    /// The timer sprites displayed for each count
    /// </summary>
    public Sprite[] timeSprites;

    /// <summary>
    /// A sprite displayed when player is parking wrong
    /// </summary>
    public Sprite wrongParking;
    
    /// <summary>
    /// How fast the count progress
    /// </summary>
    public float delay = 1f;
    public AudioClip tickSound;
    public AudioClip completeSound;
    
    /// <summary>
    /// Delegate called when timer is finished counting
    /// </summary>
    public System.Action onComplete;

    protected Image image;
    protected Vector3 oldScale;
    public int count;

    protected Tween[] tweens = new Tween[2];
    protected Coroutine countDownRoutine;


    protected virtual void Awake()
    {
        oldScale = transform.localScale;
        image = GetComponent<Image>();
    }

    /// <summary>
    /// Starts timer, display all visuals
    /// </summary>
    public virtual void StartTimer()
    {
        if (!isCounting)
        {
            countDownRoutine = StartCoroutine(CountDown());
            image.color = Color.white;
            isCounting = true;
        }
    }

    /// <summary>
    /// Changes sprite to indicate player is parking wrong
    /// </summary>
    public virtual void WrongParking()
    {
        if (wrongParking != null)
        {
            image.sprite = wrongParking;
        }

        image.color = Color.white;

        StopTimer();
    }

    /// <summary>
    /// Hides timer, resest visuals and timer values
    /// </summary>
    public virtual void StopTimer()
    {
        isCounting = false;
        count = 0;
        transform.localScale = oldScale;
        if (countDownRoutine != null)
        {
            StopCoroutine(countDownRoutine);
            countDownRoutine = null;
        }

        foreach (var tween in tweens)
        {
            tween?.Kill(false);
        }
    
    }

    protected virtual void OnDisable()
    {
       StopTimer();
    }

    protected virtual IEnumerator CountDown()
    {
        while (count < timeSprites.Length-1)
        {
            image.sprite = timeSprites[count];
            yield return new WaitForSeconds(delay);
            AudioManager.instance.PlayOneShot(tickSound, 1f, AudioManager.AudioType.FX);
            count++;
        }

        count = 0; //Reset for reuse
        image.sprite = timeSprites[timeSprites.Length - 1];
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.ParkCar, 1);

        tweens[0] = image.DOFade(0, 0.5f); //fade
        
        tweens[1] = transform.DOScale(1.5f, 0.5f).OnComplete(()=> { this.gameObject.SetActive(false); });
        


        isCounting = false;
        AudioManager.instance.PlayOneShot(completeSound, 1f, AudioManager.AudioType.FX);
        onComplete?.Invoke();
    }
}
