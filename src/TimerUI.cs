using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// This file controlls the timer for the PouseMenu
/// </summary>
public class TimerUI : MonoBehaviour {
    // text variable
    public Text timeText;
    // second text variable for the record time
    public Text recordTimeText;
    // time before activation
    private float _startTime;
    // record time
    private float _recordTime;
    // current time
    private float _time;
    // is on complete
    private bool isOnComplete = false;
    // timespeed
    public float timeSpeed = 1;

    // boolean to start timer    
    public bool enable;
    // timer time
    public float time
    {
        get
        {
            return _time;
        }
        set
        {
            SetTime(value);
        }
    }
    // record time
    public float recordTime
    {
        get
        {
            return _recordTime;
        }
        set
        {
            SetRecordTime(value);
        }
    }
    // action that starts after done
    public System.Action onComplete;

    // set the colors corresponding to success of finishing a task in time
    public Color normalColor = Color.white;
    public Color[] recordColors;

    // enable to reset timer
    public void ResetTimer()
    {
        enable = false;
        time = _startTime;
    }
    // enable start of timer
    public void StartTimer()
    {
        enable = true;
    }
    // disable start of timer
    public void StopTimer()
    {
        enable = false;
    }
    // format the text to a standard leading
    public static string FormatedTimeString(float input)
    {
        if (input < 0)
            input = 0;
        int minutes = Mathf.FloorToInt(input / 60);
        int seconds = Mathf.FloorToInt(input - minutes * 60);
        int decimals = Mathf.FloorToInt((input * 60) % 60);
        string txt = minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
        txt += ":";
        txt += seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();
        txt += ":";
        txt += decimals < 10 ? "0" + decimals.ToString() : decimals.ToString();
        return txt;
    }
    // set time for record timer
    public void SetRecordTimeEffect(float time)
    {
        recordTime = time;
        recordTimeText.transform.localScale = new Vector3(3, 3, 3);
    }
    // set record time
    void SetRecordTime(float time)
    {
        _recordTime = time;
        if (recordTime <= 0)
        {
            recordTimeText.text = "--:--:--";
        }
        else
        {
            recordTimeText.text = FormatedTimeString(recordTime);
        }
    }
    // set time
    void SetTime(float time)
    {
        isOnComplete = false;
        _time = time;
        if (!enable)
            _startTime = time;
        timeText.text = FormatedTimeString(time);
    }

    // Update is called once per frame
    void Update () {
        // if enaled update time
		if(enable && !isOnComplete)
        {
            time -= Time.deltaTime * timeSpeed;
        }

        // if onComplete action is not null and time is below zero than invoke action
        if (onComplete != null && time < 0 && !isOnComplete)
        {
            time = 0;
            isOnComplete = true;
            onComplete.Invoke();
        }

        // set colors for
        if (recordColors != null && recordColors.Length > 0)
        {
            // if time is lower than record time
            if (time < recordTime && recordTime != 0)
            {
                // set a color
                int index = recordColors.Length - 1;
                index = Mathf.Clamp(Mathf.RoundToInt(_time / _recordTime * index), 0, index);
                timeText.color = recordColors[index];
            }
            // if time is graterthan record or playing first round
            else
            {
                // change color to normal color
                timeText.color = normalColor;
            }
        }
    }
}
