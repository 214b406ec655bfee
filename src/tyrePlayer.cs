using UnityEngine;

public class tyrePlayer : MonoBehaviour {

	Rigidbody mainParent;
	// Use this for initialization
	void Start () 
	{
		// The Rigidbody is taken from the root object, so the tyre must sit under the vehicle.
		mainParent=this.transform.root.gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () 
	{

		float speed=mainParent.velocity.magnitude;
		// Spins only while the root moves at 1 unit/s or more.
		if(speed>=1)	
		{
		this.transform.Rotate(-10,0,0);	
		}

		
	}
}
