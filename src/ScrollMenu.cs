using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class will setup the scroll view for the end user
/// It will create rows and seperates it evenly. 
/// When the value of total items changes in game.
/// </summary>
public class ScrollMenu : MonoBehaviour {

    /// <summary>
    /// you specify the row T, number total rows and the scrollrect and the color of background
    /// It will create for x number of rows the items in the row and seperates it evinly
    /// the script wil return a list of items back
    /// </summary>
    public List<T> CreateRows<T>(T rowObject, int totalRows, ScrollRect scrollRect, Color[] rowBackGroundColors, bool setActive = true) where T: RowMenuItem
    {
        List<T> rowlist = new List<T>();
        float heightOfRow = rowObject.GetComponent<RectTransform>().rect.height;
        scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heightOfRow * totalRows);
        for (int i = 0; i < totalRows; i++)
        {
            T spawnedRow = CreateRow(rowObject, heightOfRow, i, scrollRect, rowBackGroundColors);
            spawnedRow.gameObject.SetActive(setActive);
            rowlist.Add(spawnedRow);
        }
        return rowlist;
    }

    /// <summary>
    /// You can use this function for shadow carts.
    /// it will create if the index is not created.
    /// usefull for when a player buys a new car. the car wil shadow will dissapear.
    /// </summary>
    public T CreateRowsIfNotExist<T>(T rowObject, List<T> rowlist, int index, ScrollRect scrollRect, Color[] rowBackGroundColors) where T : RowMenuItem
    {
        if (rowlist == null)
        {
            rowlist = new List<T>();
        }
        if (index < rowlist.Count)
        {
            return rowlist[index];
        }
        float heightOfRow = rowObject.GetComponent<RectTransform>().rect.height;
        scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heightOfRow * (index + 1));
        for (int i = rowlist.Count; i < index + 1; i++)
        {
            T spawnedRow = CreateRow(rowObject, heightOfRow, i, scrollRect, rowBackGroundColors);
            rowlist.Add(spawnedRow);
        }
        return rowlist[index];
    }

    /// <summary>
    /// Create one row
    /// </summary>
    public T CreateRow<T>(T rowObject, float offset, int index, ScrollRect scrollRect, Color[] rowBackGroundColors) where T : RowMenuItem
    {
        // Instantiate Object
        T spawnedRow = Instantiate(rowObject);
        // assign parent
        spawnedRow.transform.SetParent(scrollRect.content);
        // set position
        spawnedRow.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -offset * index - offset / 2);
        // set scale to 1
        spawnedRow.transform.localScale = Vector3.one;
        // set background color
        if (spawnedRow.backGround != null && rowBackGroundColors != null && rowBackGroundColors.Length > 0)
        {
            spawnedRow.backGround.color = rowBackGroundColors[index % rowBackGroundColors.Length];
        }
        return spawnedRow;
    }

    /// <summary>
    /// Set rows active true or false
    /// </summary>
    public void SetRowsActive<T>(ref List<T> rowlist, bool value) where T : RowMenuItem
    {
        if (rowlist == null)
        {
            return;
        }
        foreach (T item in rowlist)
        {
            if (item != null)
            {
                item.gameObject.SetActive(value);
            }
        }
    }
}
