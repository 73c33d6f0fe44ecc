/*
 * Creates each Player as a TikiPlayer with the given name and number.
 */
using UnityEngine;

public class TikiPlayerManager : MonoBehaviour, IPlayerManager {
	public Player CreatePlayer(string name, int number) {
		return new TikiPlayer(name, number);		
	}
}
