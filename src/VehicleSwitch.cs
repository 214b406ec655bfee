/*
 * Passes control along a list of vehicles, each paired by index with a parking object, and reports
 * success after the last vehicle.
 */
using UnityEngine;

public class VehicleSwitch : MonoBehaviour 
{

	public RCCCarControllerV2 rccCarControl;
	public GameObject[] vehicles;
	public GameObject[] parkings;
	public int vCount;
	public PlayerUIController playerUI;
	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () 
	{

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!vehicles[vCount].GetComponent<Rigidbody>().isKinematic)
			{
			}

		}
	}

	/// <summary>
	/// For example, with three vehicles, calls at vCount 0 and 1 switch to the next vehicle, and
	/// the call at 2 ends the level. A switch disables the current parking and controller, then
	/// aims the camera at the next vehicle and enables its parking, physics and controller.
	/// </summary>
	public void SwitchVehicleMethod()
	{
		if(PlayerUIController.isGameStarted&&!(PlayerUIController.isGamePaused) && !(PlayerUIController.isGameOvered))
		{
			if(vCount < vehicles.Length-1)
			{
				parkings[vCount].SetActive(false);
				vehicles[vCount].GetComponent<RCCCarControllerV2>().enabled=false;				
				
				vCount ++;
				Debug.Log(vCount);
				
				parkings[vCount].SetActive(true);
				GetComponent<RCCCarCamera>().playerCar=vehicles[vCount].transform;
		
			
				vehicles[vCount].GetComponent<Rigidbody>().isKinematic=false;
				vehicles[vCount].GetComponent<RCCCarControllerV2>().enabled=true;
			}
			else
			{
				Debug.Log("Deb");
				playerUI.DialogSuccess();



			}
		}		
	}
}
