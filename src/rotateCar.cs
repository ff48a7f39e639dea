using UnityEngine;

/// <summary>
/// Garage camera that orbits the vehicle: it rotates by drag while held, auto-orbits while idle,
/// and eases the field of view when zooming.
/// </summary>
public class rotateCar : MonoBehaviour {
	public float sensitivity;
	public GameObject target;
	public GameObject camera;
	private bool zoomin;
	private bool zoomout;

	// The origin of the swipe, taken from the placement of the initial touch
	private Vector3 mouseReference;
	// The distance between mouseReference and the current touch position
	private Vector3 mouseOffset;
	// The axis used to rotate around the target
	private Vector3 rotation;

	// Use this for initialization
	void Start () {
		rotation = Vector3.up;
	}

	// Update is called once per frame
	void Update () {
		// The target is looked up by tag every frame, so it follows whichever vehicle is active;
		// this fails if no object has the "Players" tag.
		target = GameObject.FindWithTag ("Players");
		if (Input.GetMouseButtonDown(0)) 
		{
			// Sets the mouseReference to the position of the initial touch
			mouseReference = Input.mousePosition;
		}
		if (Input.GetMouseButton(0)) 
		{
			// Find the difference of the touch from the refernce touch position
			mouseOffset = (Input.mousePosition - mouseReference);

			// Rotate around the y-axis
			if (mouseOffset.x > 10 || mouseOffset.x < -10) {
				// Both axes feed the y component, so a vertical drag also changes the orbit speed
				// and direction; the sign decides which way it turns.
				rotation.y = (mouseOffset.x + mouseOffset.y) * sensitivity;

				transform.RotateAround (target.transform.position, rotation, 150 * Time.deltaTime);
				// Update the mouseReference with the new reference point
				mouseReference = Input.mousePosition;
			}


		} else { transform.LookAt (target.transform);
						// The idle orbit keeps the last drag axis, so it continues in the
						// direction of the last swipe at 20 degrees per second.
						transform.RotateAround (target.transform.position, rotation, 20 * Time.deltaTime);
		}

		if(zoomin){
			// Lerp with rate × deltaTime eases toward 38 degrees without reaching it exactly, so
			// zoom-in stops once the view passes below 38.5.
			camera.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (camera.GetComponent<Camera>().fieldOfView, 38, 1.2f * Time.deltaTime);

			if(camera.GetComponent<Camera>().fieldOfView < 38.5f)
				zoomin = false;
		}
		else if(zoomout){
			camera.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (camera.GetComponent<Camera>().fieldOfView, 60, 1.2f * Time.deltaTime);

			// Zoom-out stops at 59.5 degrees because the easing would only approach 60.
			if(camera.GetComponent<Camera>().fieldOfView > 59.5f)
				zoomout = false;
		}
	}
	public void Zoom(){
		// A field of view above 40 counts as zoomed out, so the next press zooms in; otherwise it
		// zooms out.
		if(camera.GetComponent<Camera>().fieldOfView > 40){
			zoomin = true;
			zoomout = false;
		} else{
			zoomin = false;
			zoomout = true;
		}
	}
}
