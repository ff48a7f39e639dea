using UnityEngine;

/// <summary>
/// Starts the respawn sequence when an object tagged "Player" collides with this object.
/// </summary>
public class hitCar : MonoBehaviour {
	public VehiclePosition vc;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnCollisionEnter(Collision col)
	{
		// The tag checked here is "Player", while the other scripts look up the vehicle by
		// "Players".
		if (col.gameObject.tag == "Player") {
			vc.FuncForRespawn ();
			print ("alexsmithhaahahahah");
		}
	}
}
