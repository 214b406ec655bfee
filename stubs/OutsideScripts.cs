// Plain stand-ins for the outside scripts src/ names: the time bar widget (EnergyBar), the vehicle
// controller and its camera (RCCCarControllerV2, RCCCarCamera) and the ad service (AdsTest).
using UnityEngine;

/// <summary>The time bar; valueCurrent is the percentage it shows.</summary>
public class EnergyBar : Component { public int valueCurrent = 100; }

/// <summary>Enabling it hands the vehicle to the player.</summary>
public class RCCCarControllerV2 : Behaviour { }

/// <summary>playerCar is the transform the camera follows.</summary>
public class RCCCarCamera : Component { public Transform playerCar; }

/// <summary>Shows no ad; logs which one the game asked for.</summary>
public static class AdsTest
{
	public static void LoadChartboostGameOver() => Debug.Log("ad: Chartboost game over loaded");
	public static void _ShowChartboostIntertitial() => Debug.Log("ad: Chartboost interstitial");
	public static void _ShowAdmobIntertitial() => Debug.Log("ad: AdMob interstitial");
}
