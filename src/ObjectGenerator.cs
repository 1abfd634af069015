/*
 * Replaces tagged placeholder objects in the open scene with random prefabs. Generate clears any
 * earlier result root for the primary or secondary pass, creates a fresh empty root and hands it
 * to GeneratePrefabs. GeneratePrefabs places one prefab at the pose of each matching object and
 * hides that placeholder's mesh. In play mode the whole object destroys itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectGenerator : MonoBehaviour
{
    [System.Serializable]
    public class TagPrefab
    {
        public string tag;
        public int tagIndex;
        public bool isPrimaryObject;
        public List<GameObject> prefabs = new List<GameObject>();
    }

    [SerializeField] public TagPrefab[] TagPrefabs;
    public GameObject[] allGameObjectsInScene;
    public List<TagPrefab> tagPrefabs = new List<TagPrefab>();
    public GameObject generatedPrefabs;

    private void Awake()
    {
        Destroy(gameObject);
    }

    public void Generate(bool isPrimary)
    {
        if (isPrimary)
        {
            if (GameObject.Find("GeneratedPrimaryPrefabs") != null)
            {
                // Removing the old root immediately lets a rerun replace its output instead of
                // stacking a second copy.
                DestroyImmediate(GameObject.Find("GeneratedPrimaryPrefabs"));
            }
            GameObject generatedPrimaryPrefab = new GameObject();
            generatedPrimaryPrefab.transform.name = "GeneratedPrimaryPrefabs";
            GeneratePrefabs(generatedPrimaryPrefab, isPrimary);
        }
        else
        {
            if (GameObject.Find("GeneratedSecondaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedSecondaryPrefabs"));
            }
            GameObject generatedSecondaryPrefabs = new GameObject();
            generatedSecondaryPrefabs.transform.name = "GeneratedSecondaryPrefabs";
            GeneratePrefabs(generatedSecondaryPrefabs, isPrimary);
        }
    }

    public void GeneratePrefabs(GameObject generatedPrefab, bool isPrimary)
    {
        GameObject[] gameObjects;
        // The scene is captured before spawning, so newly made copies are not themselves scanned.
        // FindObjectsOfType returns only active objects.
        gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        GameObject go;
        foreach (var item in tagPrefabs)
        {
            if (item.isPrimaryObject != isPrimary)
            {
                continue;
            }

            for (int i = 0; i < gameObjects.Length; i++)
            {
                go = gameObjects[i].gameObject;
                if (go.tag == item.tag)
                {
                    // Random.Range with ints excludes the upper bound, so any list index can be
                    // chosen; a matching entry needs at least one prefab.
                    var newObject = Instantiate(item.prefabs[Random.Range(0, item.prefabs.Count)]);
                    newObject.transform.position = go.transform.position;
                    newObject.transform.rotation = go.transform.rotation;
                    // Every object carrying a listed tag needs a MeshRenderer here.
                    go.GetComponent<MeshRenderer>().enabled = false;
                    newObject.transform.parent = generatedPrefab.transform;
                }
            }
        }
    }
}
