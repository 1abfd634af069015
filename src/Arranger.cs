/*
 * Spaces the direct children evenly while the scene is being edited, reapplying it every editor
 * frame; once play mode starts, the component removes itself.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Arranger : MonoBehaviour
{
    public float x;
    public float y;
    public float z = 5;

    public void Arrange()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            // Child i goes to i times (x, y, z). With z at 5, child 2 sits at z 10.
            t.transform.localPosition = new Vector3(x * i, y * i, z * i);
        }
    }
    private void Start()
    {
        if (Application.isPlaying)
        {
            Destroy(this);
        }
    }
    private void Update()
    {
        Arrange();
    }
}
