/*
 * A bouncing reward button. A tap asks a yes/no question, and on yes a video ad is shown with
 * AddPoint as its callback. AddPoint flies the button to the target, grants a free coin and hides
 * it. clicked stops the bounce loop and blocks a second grant while the fly-in runs. OnDisable and
 * OnEnable reset the scale and restart the bounce so the button can be reused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class FreeCoinButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject target;
    public AudioClip clip;
    float animMoveTime = 2f;
    float animGrowTime = 1f;

    Vector3 endPos, startPos;
    bool grow;
    bool clicked;
    Transform parent;
    Vector3 size;

    void Start()
    {
        startPos = transform.localPosition;
        size = Vector3.one;
        parent = transform.parent.transform;
    }

    void OnEnable()
    {
        BounceAnim();
        clicked = false;
    }

    void OnDisable()
    {
        clicked = false;
        transform.localScale = size;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MenuManager.instance.MessageBox("Wacht video ad to earn this rewind ", MessageType.YESNO, () => { VideoAdHandler.instance.ShowAdvertisement(AddPoint); });
    }

    void AddPoint()
    {
        if (!clicked)
        {
            // Reparenting under the target lets the fly-in tween local position to zero, which is
            // the target's pivot. The world position, unchanged by the reparent, is saved so it
            // can be restored afterwards.
            this.transform.SetParent(target.transform);
            startPos = this.transform.position;
            clicked = true;
            MoveToAnimation();
            if (clip != null)
                AudioManager.instance.PlayOneShot(clip, 1f, AudioManager.AudioType.FX);
        }
    }

    void BounceAnim()
    {
        // Alternates a shrink to 0.6 and a grow to 1.1 in unscaled time. Once clicked is true
        // neither branch runs, so the loop stops.
        if (grow && !clicked)
        {
            transform.DOScale(0.6f, animGrowTime).SetEase(Ease.InFlash).SetUpdate(true).OnComplete(() =>
            {
                grow = false;
                BounceAnim();
            });
        }
        else if (!clicked)
        {
            transform.DOScale(1.1f, animGrowTime).SetEase(Ease.OutFlash).SetUpdate(true).OnComplete(() =>
            {
                grow = true;
                BounceAnim();
            });
        }
    }

    public void MoveToAnimation()
    {
        if (target != null)
        {
            this.transform.DOLocalMove(Vector3.zero, animMoveTime).OnStart(() => { this.transform.DOScale(0.1f, animMoveTime).SetUpdate(true); }).OnComplete(() =>
            {
                this.transform.SetParent(parent);
                this.transform.position = startPos;
                this.gameObject.SetActive(false);
                GameData.instance.AddFreeCoin();
            }).SetUpdate(true);
        }
        else
        {
            this.gameObject.SetActive(false);
            GameData.instance.AddFreeCoin();
        }
    }
}
