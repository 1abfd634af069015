using UnityEngine;
using WelbeVel;
using UnityEngine.EventSystems;

/// <summary>
/// Button for to reset the level and give reward to player coins for playing a video
/// </summary>
public class VideoRewardButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Show video and after done give reward as coin
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameManager.instance == null)
            return;
        VideoAdHandler.instance.ShowAdvertisement(() => {
            gameObject.SetActive(false);
            GameManager.instance.RewardVideo();
        });
    }
}
