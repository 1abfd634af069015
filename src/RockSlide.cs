/*
 * Keeps its rocks hidden until StartRockSlide, which activates all of them at once and shows the
 * shared warning object for warningTime seconds, five by default.
 */
using System.Collections;

using UnityEngine;

public class RockSlide : MonoBehaviour
{
    public GameObject[] rocks;
    public float warningTime = 5;
    
    void Start()
    {
        foreach (var obj in rocks)
        {
            obj.SetActive(false);
        }
    }

    public void StartRockSlide()
    {
        StartCoroutine(ShowRockSlideWarning());
        
        foreach (var obj in rocks)
        {
            obj.SetActive(true);
        }
    }

    IEnumerator ShowRockSlideWarning()
    {
        GameManager.instance.rockSlide.SetActive(true);
        yield return new WaitForSeconds(warningTime);
        GameManager.instance.rockSlide.SetActive(false);
    }
}
