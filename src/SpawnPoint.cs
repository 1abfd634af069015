using UnityEngine;

/// <summary>
/// Generic class for visualizing spawn position and rotation
/// </summary>
public class SpawnPoint : MonoBehaviour {

	protected virtual void OnDrawGizmos() {
		Vector3 point = transform.position - transform.forward + transform.up;
		DebugExtension.DrawArrow(point, transform.rotation * Vector3.forward, Color.red);

		Matrix4x4 matrix = Matrix4x4.TRS(point, transform.rotation, Vector3.one);
		DebugExtension.DebugLocalCube(matrix, new Vector3(2,1,14), Color.red);
	}
}
