/*
 * Plays a stepwise countdown. Each step shows one image, tweens its scale, plays its sound, and
 * after a delay chains into the next step. At the end of the list or at stopAt, OnComplete fires.
 * count and isActive carry the position between steps, and the stored tweens let StopCountDown or
 * OnDestroy kill a running chain.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CountDownUI : MonoBehaviour
{
    [Serializable]
    public class ObjUI
    {
        public Transform imagesUI;
        public AudioClip audioClip;
        /// <summary>
        /// Authored scale captured in Awake before the image is hidden; it is one end of each
        /// step's tween.
        /// </summary>
        [NonSerialized]
        public Vector3 imagesScale;
        public float volume = 1f;
        public bool startScale = true;
        public Vector3 scale = Vector3.zero;
        public bool disableOnComplete;
        [NonSerialized]
        public Tween[] tweens = new Tween[2];
    }

    public ObjUI[] objUI;

    public float speed = 1f;
    public float delay = 1f;

    public Ease ease;
    public Action OnComplete;

    public int stopAt;
    public bool ignoreTimescale;

    private int count;

    private bool isActive;

    private void Awake()
    {
        for (int i = 0; i < objUI.Length; i++)
        {
            objUI[i].imagesScale = objUI[i].imagesUI.localScale;
            objUI[i].imagesUI.gameObject.SetActive(false);
        }
    }

    public void StartCountDown()
    {
        // isActive stops a second chain of steps from running alongside the first.
        if(!isActive)
            CountDown();
        isActive = true;
    }

    void CountDown()
    {
        // The previous step's image stays visible unless disableOnComplete is set.
        if (count - 1 >= 0)
            objUI[count - 1].imagesUI.gameObject.SetActive(!objUI[count - 1].disableOnComplete);

        // Example: with five items and stopAt 3, items 0 to 2 are shown and the fourth call
        // completes; with stopAt 0, all five run.
        if (count >= objUI.Length || (count >= stopAt && stopAt > 0)) {
            if (OnComplete != null)
                OnComplete();
            isActive = false;
            count = 0;
            return;
        }
        ObjUI ui = objUI[count];
        ui.imagesUI.gameObject.SetActive(true);
        Vector3 scale;
        // startScale tweens from the custom scale up to the authored one; otherwise the tween runs
        // from authored to custom.
        if (ui.startScale)
        {
            scale = ui.imagesScale;
            ui.imagesUI.localScale = ui.scale;
        }
        else { 
            scale = ui.scale;
            ui.imagesUI.localScale = ui.imagesScale;
        }
        ui.tweens[0] = ui.imagesUI.DOScale(scale, speed).SetEase(ease).OnComplete(() =>
        {
            // The pause between steps always runs in unscaled time, while the scale tween follows
            // ignoreTimescale.
            ui.tweens[1] = DOVirtual.DelayedCall(delay, CountDown).SetUpdate(true);
        }).SetUpdate(ignoreTimescale);
        count++;

        AudioManager.instance.PlayOneShot(ui.audioClip, ui.volume, AudioManager.AudioType.FX);
    }

    public void StopCountDown()
    {
        foreach(ObjUI ui in objUI) {
            ui.imagesUI.gameObject.SetActive(false);
            foreach (Tween tween in ui.tweens)
            {
                if (tween != null)
                    tween.Kill();
            }
        }
        isActive = false;
        count = 0;
    }

    void OnDestroy()
    {
        if (objUI == null)
            return;
        foreach (ObjUI ui in objUI)
        {
            if (ui.tweens == null)
                continue;
            foreach (Tween tween in ui.tweens)
            {
                if (tween != null)
                    tween.Kill();
            }
        }
    }
}
