/*
 * Spins the object about z at rotation degrees per second.
 */
using UnityEngine;

public class HazardRotation : MonoBehaviour {

	public float rotation;

	void Update () {
		transform.Rotate(new Vector3(0f, 0f, rotation) * Time.deltaTime);
	}
}
