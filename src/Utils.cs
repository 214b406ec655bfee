/*
 * Scales positions given for an 800 by 480 layout to the current screen, so getX(400) is half of
 * Screen.width.
 */
using UnityEngine;

public class Utils  
{

	public static float getX(float valX)
	{
		float perx =((valX/800)*100);
		return ((perx/100)*Screen.width);
	}
	public static float getY(float valY)
	{
		float pery =((valY/480)*100);
		return (pery/100)*Screen.height;

	}


	
	public bool isBackKeyPressed()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}


}
