/*
 * A menu button on a GUITexture: it shows HoverTexture while the mouse is over it and
 * NormalTexture otherwise; ResetTexture puts the normal one back.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	#region Fields
	
	public Texture2D NormalTexture;
	public Texture2D HoverTexture;
	
	#endregion
	
	#region Methods
	
	void OnMouseEnter()
	{
		guiTexture.texture = HoverTexture;
	}
	
	void OnMouseExit()
	{
		ResetTexture();
	}
	
	public void ResetTexture()
	{
		guiTexture.texture = NormalTexture;
	}
	
	#endregion
}
