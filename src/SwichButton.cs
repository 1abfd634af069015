/*
 * A Button that steps an integer value through the indices of objects on each click, showing only
 * the object at that index and raising onValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SwichButton : Button
{
    public GameObject[] objects;
    protected int _value;

    [Serializable]
    public class OnValueChangedEvent : UnityEvent<float> { }
    public OnValueChangedEvent onValueChanged = new OnValueChangedEvent();

    public int value
    {
        get { return _value; }
        set
        {
            // Every assignment raises onValueChanged, even when the value does not change.
            _value = value;
            SwichImages();
            if(onValueChanged != null)
                onValueChanged.Invoke(value);
        }
    }


    protected override void Awake()
    {
        // Shows the object for the initial value without invoking onValueChanged.
        SwichImages();
        base.Awake();
    }

    protected void SwichImages()
    {
        if (objects == null)
            return;

        for (int i = 0; i < objects.Length; i++)
        {
            var item = objects[i];
            if (item != null)
            {
                if (i == value)
                    item.SetActive(true);
                else
                    item.SetActive(false);
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Wraps after the last index: with 3 objects, value 2 gives 4 > 3 and resets to 0.
        if (value + 2 > objects.Length)
            value = 0;
        else
            value++;
    }
}
