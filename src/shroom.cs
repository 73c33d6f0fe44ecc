/*
 * Declares a component whose constructor and Main both do nothing.
 */
using System;

[Serializable]
public class shroom : UnityEngine.MonoBehaviour
{
	public shroom()
	{
	}

	public void Main()
	{
	}
}
