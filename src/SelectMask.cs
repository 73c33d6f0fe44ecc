/*
 * A click asks MaskManager for the next mask, passing Reverse along.
 */
using UnityEngine;

public class SelectMask : MonoBehaviour
{
	public bool Reverse;
	
	void OnMouseDown()
	{
		MaskManager.GetNextMask(Reverse);
	}
}
