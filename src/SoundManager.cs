/*
 * Keeps one SoundManager alive across scene loads when isPersistant is set, and moves it to the
 * main camera every frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager instance;
	public bool isPersistant;
	
	void Awake()
	{
		if(isPersistant)
		{
			if(!instance)
			{
				instance=this;
			}
			else
			{
				// A later persistent copy destroys its own object, so instance keeps the first
				// one.
				DestroyObject(this.gameObject);
			}
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			instance=this;
		}
		
	}
	
	
	// Use this for initialization
	void Start () 
	{
		
				
	}
	
	
	
	
	// Update is called once per frame
	void Update () 
	{
		if(GameObject.FindWithTag("MainCamera"))
		{
			
			transform.position=GameObject.FindWithTag("MainCamera").transform.position;
		}
	}
}
