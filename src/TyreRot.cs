using UnityEngine;

public class TyreRot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// A fixed 10 degrees per frame, so spin speed depends on frame rate.
		this.transform.Rotate(10,0,0);
	}
}
