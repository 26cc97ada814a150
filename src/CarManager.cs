/*
 * Activates the child bus chosen by the saved CarId (1-based, so id 2 is child 1) and makes it the
 * camera controller's target.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
	private GameObject activeBus;

	public EVP.VehicleCameraController vehicleCameraController;
	
	void Start ()
	{
		EnableSelectedBus (PlayerPrefs.GetInt ("CarId"));
		SetCameraTarget (activeBus.transform);
	}

	#region Operations
	private void EnableSelectedBus(int _carId)
	{
		activeBus = transform.GetChild (_carId - 1).gameObject;
		activeBus.SetActive (true);
	}

	private void SetCameraTarget(Transform _transform)
	{
		vehicleCameraController.target = _transform;
	}
	#endregion
}
