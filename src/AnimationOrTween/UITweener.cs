/*
 * Declares the enums for UI tween triggers, for play direction, and for what to do with a disabled
 * object before and after it plays.
 */
using UnityEngine;
namespace AnimationOrTween
{
public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,		
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,		
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are signed as -1 and +1, and Toggle sits between them at zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
