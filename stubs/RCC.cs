// Stand-in for the car-physics package: the vehicle controller's engine switch and the settings
// asset's two steering flags, which are all that the scripts use. Nothing is simulated.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public bool engineOn = true;

	public void KillEngine () { engineOn = false; }
	public void StartEngine () { engineOn = true; }
}

public class RCC_Settings {
	public static RCC_Settings instance = new RCC_Settings ();
	public bool useSteeringWheelForSteering;
	public bool useAccelerometerForSteering;
}
