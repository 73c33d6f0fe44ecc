/*
 * Keeps the player count in a static field that other code reads through NumberOfPlayers, clamps
 * changes from IncrementPlayers between the component's bounds and mirrors the value in a GUIText.
 * The static methods read the instance set in Awake, so that Awake must run before any of them is
 * called.
 */
using UnityEngine;

public class NumberOfPlayersManager : MonoBehaviour
{
	public GUIText Text;
	
	protected static NumberOfPlayersManager instance;
	
	protected static int numPlayers = 1;	
	public int MinimumPlayers = 1;
	public int MaximumPlayers = 1;
	
	public static int NumberOfPlayers
	{
		get { return numPlayers; }
	}
	
	void Awake()
	{
		instance = this;
		
		numPlayers = MinimumPlayers;
		UpdateDisplay();
	}
	
	/// <summary>
	/// Updates the number of players.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public static void IncrementPlayers(int amount)
	{
		numPlayers += amount;
		
		// With MinimumPlayers 1 and MaximumPlayers 4, 4 plus 1 gives 5 and is clamped back to 4.
		if(numPlayers < instance.MinimumPlayers)
		{
			numPlayers = instance.MinimumPlayers;
		}
		
		if(numPlayers > instance.MaximumPlayers)
		{
			numPlayers = instance.MaximumPlayers;
		}
		
		UpdateDisplay();
	}
	
	/// <summary>
	/// Sets the number of players.
	/// </summary>
	/// <param name="number">The new amount of players.</param>
	public static void SetNumberOfPlayers(int number)
	{
		numPlayers = number;
		UpdateDisplay();
	}
	
	/// <summary>
	/// Updates the display.
	/// </summary>
	public static void UpdateDisplay()
	{
		if(instance.Text != null)
		{
			instance.Text.text = numPlayers.ToString();
		}
	}
}
