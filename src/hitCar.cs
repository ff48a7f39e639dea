using UnityEngine;

/// <summary>
/// Starts the respawn sequence when an object tagged "Players" collides with this object.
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
		if (col.gameObject.tag == "Players") {
			vc.FuncForRespawn ();
			print ("alexsmithhaahahahah");
		}
	}
}
