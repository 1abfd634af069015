using UnityEngine;

public class RandomTexture : MonoBehaviour {

    Material mat;
	public Texture[] textures;

	// Use this for initialization
	void Awake () {

        Renderer renderer = GetComponent<Renderer>();
        mat = renderer.material;

		if (mat != null) {
			SetRandomTexture ();
		}
	
	}

	void SetRandomTexture () {
		// The int overload excludes the maximum, so index is valid, provided textures is not
		// empty.
		int index = Mathf.RoundToInt(Random.Range (0, textures.Length));
        mat.SetTexture("_MainTex", textures[index]);
	}
}
