/*
 * Shows a warning icon above a destructible cone while a car is near. Entering the trigger tweens
 * the icon up and starts a scale pulse, and leaving tweens it back down and resets it. A hit by
 * the car's collider hides the icon. The isUp and isBig flags are shared with the tween callbacks
 * and decide whether the pulse continues.
 */
using DG.Tweening;
using UnityEngine;

public class DestructCone : Destructible
{
    private const float animMoveTime = 1f;
    private const float animGrowTime = 0.35f;
    private Tween tween;
    public Transform warningIcon;
    public Transform iconHolder;
    private Vector3 endScale;
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 startScale = Vector3.zero;

    /// <summary>
    /// Set when the rise tween starts and cleared by GoDown or ResetIcon; Blink stops rescheduling
    /// itself once it is false.
    /// </summary>
    [HideInInspector] public bool isUp;
    [HideInInspector] public bool isBig;

    public override void Awake()
    {
        base.Awake();
        SetIcon();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);

        // The base call has already marked the cone destroyed for this tag, so the trigger
        // handlers stop moving the icon after this.
        if (coll.gameObject.tag == "Car_Coll" && warningIcon != null)
        {
            warningIcon.DOKill();

            ResetIcon();

            this.iconHolder.gameObject.SetActive(false);
            this.warningIcon.gameObject.SetActive(false);
            warningIcon.DOKill();
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);
        
        if (coll.tag == "Car" && !destroyed)
        {
            MoveIcon();
        }
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
        
        if (coll.tag == "Car" && !destroyed && warningIcon != null)
        {
            GoDown();
        }
    }
    
    private void ResetIcon() 
    {
        if (warningIcon != null) {
            warningIcon.position = this.startPos;
            iconHolder.gameObject.SetActive(false);
            warningIcon.localScale = Vector3.zero;
            warningIcon.DOKill();
            isBig = false;
            isUp = false;
        }
    }

    private void SetIcon() //set positions of objects, set start scale and disable iconHolder
    {
        if (warningIcon != null) {
            // Both points are found by placing the icon at each local offset and reading its world
            // position, so they are world coordinates fixed in Awake.
            this.endPos = new Vector3(0f, 0.495f, 0f);
            warningIcon.transform.localPosition = this.endPos;
            this.endPos = warningIcon.transform.position;
            this.startPos = new Vector3(0f, -0.405f, 0.0f);
            warningIcon.transform.localPosition = this.startPos;
            this.startPos = warningIcon.transform.position;
            warningIcon.localScale = this.startScale;
            this.endScale = new Vector3(0.5f, 0.5f, 0.5f);
            iconHolder.gameObject.SetActive(false);
        }
    }

    private void GoDown() //call ResetIcon when finished
    {
        // Normally flips true to false, which makes the next Blink callback end the pulse chain.
        isUp = !isUp;
        
        tween = warningIcon.transform.DOMove(startPos, animMoveTime)
            .SetEase(Ease.OutBounce).OnComplete(ResetIcon)
            .OnStart(()=>{warningIcon.DOScale(0, animMoveTime);});
    }

    private void MoveIcon() //up movement
    {
        if (warningIcon != null && warningIcon != null) {
            iconHolder.gameObject.SetActive(true);

            if (!isUp)
            {
            warningIcon.DOKill();
            tween = this.warningIcon.transform
                .DOMove(endPos, animMoveTime).SetEase(Ease.OutBounce)
                .OnStart(()=>
                {
                    isUp = true;
                    warningIcon.DOScale(0.2f, animMoveTime);
                })
                .OnUpdate(()=>
                {
                    // Turns the holder toward the camera only around the vertical axis, since the
                    // look point uses the icon's own height.
                    iconHolder.LookAt(new Vector3(Camera.main.transform.position.x,warningIcon.transform.position.y,Camera.main.transform.position.z));
                })
                .OnComplete(Blink);
            }
            
        }
    }

    private void Blink()
    {
        if (isUp)
        {
            if (!isBig)
            {
                // Trace: the first call has isBig false, so it scales to 0.2 and sets isBig; the
                // next scales to 0.5 and clears it, alternating every 0.35 seconds while isUp
                // holds.
                warningIcon.DOScale(0.2f, animGrowTime).OnComplete(Blink);
            }
            else
            {
                warningIcon.DOScale(0.5f, animGrowTime).OnComplete(Blink);
            }

            isBig = !isBig;
        }
    }
}
