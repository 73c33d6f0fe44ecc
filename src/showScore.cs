/*
 * Main writes the current Stroke.score1 value as text into this object's GUIText.
 */
using System;

[Serializable]
public class showScore : UnityEngine.MonoBehaviour
{
	public showScore()
	{
	}

	public void Main()
	{
		this.guiText.text = Stroke.score1.ToString();
	}
}
