using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for the rows items in a scrollview
/// Very simple and base class for authouritems and shopitems
/// </summary>
public class RowMenuItem : MonoBehaviour {

    // backview of the row
    public Image backGround;

}
