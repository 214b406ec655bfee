/*
 * Ends the plane level through collisions: entering a Landing trigger reports success, and hitting
 * a GameOver collider reports failure to the PlayerUI controller.
 */
using UnityEngine;

public class playerDetectionAeroPlane : MonoBehaviour {
	
	private Transform player;
	public PlayerUIController playerUI;
	// Use this for initialization
	void Start () 
	{

		player=this.transform;
		// This lookup replaces any playerUI assigned in the inspector.
		playerUI=GameObject.FindWithTag("PlayerUI").GetComponent<PlayerUIController>();


	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	
	void OnTriggerEnter(Collider col)
	{

		if(col.tag=="Landing")
		{
			GameObject.FindWithTag("PlayerUI").GetComponent<PlayerUIController>().DialogSuccess();
		}
	}



	void OnCollisionEnter(Collision col)
	{
		if(col.collider.tag=="GameOver")
		{
			Debug.Log("failed");
			playerUI.DialogFailed();
		}
	}

}
