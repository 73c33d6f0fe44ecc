/*
 * Holds shared enumerations for game states, replay playback, easing, masks and pickups. Most
 * members have explicit values, so their numbers stay fixed if members are reordered. PickUpTypes,
 * StateDirections, TextLimitTypes, UberPickupEffects and YesNoDialogButtonTypes number members by
 * declaration order instead.
 */
using UnityEngine;

/// <summary>
/// Declaration order differs from value order here and in several enums below, so compare members
/// by name or value, not by position.
/// </summary>
public enum BlendMode
{
	Copy = 0, 
	
	Blend = 5, 
	
	MultiplyDouble = 2, 
	
	Multiply = 1, 
	
	AddSmoooth = 4, 
	
	Add = 3, 
};

public enum EasingModes
{
	Quintric = 4,
	
	Quartric = 2,
	
	Circular = 6,

	Quadratic = 1,
	
	Sinusoidal = 5,
	
	Exponential = 7,
	
	None = 0,
	
	Cubic = 3,
}

public enum FadeDirections {
	
	Reverse = 1,
	
	Forward = 0,
}

public enum GolfBallStates
{
	Normal = 3,
	
	HiddenNoMask = 1,
	
	HiddenWithMask = 2,
	
	Ghosted = 4,
	
	None = 0,
}

public enum GolfBallTypes
{
	Normal = 1,
	
	None = 0,
}

/// <summary>
/// Values are the signed step, -1, 0 or 1, so a member cast to int can be added directly to a
/// counter.
/// </summary>
public enum IncrementTypes
{
	Decrement = -1,
	
	None = 0,
	
	Increment = 1,
};

public enum MaskEmotions
{
	Frown = 2,
	
	Normal = 0,
	
	Smile = 3,

	Hit = 1,

	Sleepy = 4,
}

public enum MaskSounds
{
	Happy = 1,

	Hit = 0,

	Snore = 2,
}

public enum MaskStates
{
	
	FinishedBad = 4,
	
	FinishedGood = 3,
	
	Happy = 5,
	
	Hit = 2,
	
	Idle = 0,
	
	Sad = 6,

	Sleeping = 1,
}

public enum PickUpTypes
{
	DrinkMaiTai,
	
	DrinkScorpion,
	
	DrinkZombie,
	
	DrinkSurfingBastard,
};

public enum PlaybackStates
{
	None = 0,
	
	Stopped = 1,
	
	Recording = 2,
	
	Playing = 3,
	
	Paused = 4,
}

public enum ShotStates
{
	None = 0,

	Ready = 1,
	
	Aiming = 2,
	
	Shooting = 3,
	
	Finished = 4,
	
	Replaying = 5,
}

public enum StateDirections
{
	None,
	
	Next,
	
	Back
}

public enum TextLimitTypes {

	None,

	CharacterCount,
};

/// <summary>
/// After None and Linear, values run consecutively in groups of three per curve: ease in, ease out,
/// then ease in-out.
/// </summary>
public enum TweeningTypes
{
	None = 0,
	
	Linear = 1,

	EaseInQuadratic = 2,
    
	EaseOutQuadratic = 3,
    
	EaseInOutQuadratic = 4,

	EaseInCubic = 5,

	EaseOutCubic = 6,

	EaseInOutCubic = 7,

	EaseInQuartric = 8,

	EaseOutQuartric = 9,

	EaseInOutQuartric = 10,
	
	EaseInQuintic = 11,
    
	EaseOutQuintic = 12,
    
	EaseInOutQuintic = 13,

	EaseInSinusoidal = 14,
    
	EaseOutSinusoidal = 15,
    
	EaseInOutSinusoidal = 16,

	EaseInExponential = 17,
    
	EaseOutExponential = 18,
    
	EaseInOutExponential = 19,
    
	EaseInCircular = 20,
    
	EaseOutCircular = 21,
    
	EaseInOutCircular = 22,
}


public enum UberPickupEffects {

	GiantBall,
	
	SuperBounce,

	GemBonus5,

	GemBonus10,

}

public enum YesNoDialogButtonTypes
{
	Yes,
	
	No,
}
