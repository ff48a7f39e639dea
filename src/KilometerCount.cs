using UnityEngine;

/// <summary>
/// Odometer of the drive: adds up, in kilometres, how far the active vehicle (tagged "Players")
/// moves each frame.
/// </summary>
public class KilometerCount : MonoBehaviour {
	public float storeValue;
	private Vector3 lastPosition;

	void Start () {
		lastPosition = GameObject.FindWithTag ("Players").transform.position;
	}

	void Update () {
		Vector3 position = GameObject.FindWithTag ("Players").transform.position;
		storeValue += Vector3.Distance (position, lastPosition) / 1000f;
		lastPosition = position;
	}
}
