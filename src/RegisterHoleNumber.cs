/*
 * On Start, gives this object's GUIText to the level manager, if one exists, as HoleNumber, or as
 * HoleNumberStroke when IsStroke is set.
 */
using UnityEngine;

public class RegisterHoleNumber : MonoBehaviour 
{
    public bool IsStroke = false;

	// Use this for initialization
	void Start () 
	{
		if (TikiLevelManager.Instance != null)
		{
            if (!IsStroke)
            {
                TikiLevelManager.Instance.HoleNumber = transform.gameObject.guiText;
            }
            else
            {
                TikiLevelManager.Instance.HoleNumberStroke = transform.gameObject.guiText;
            }
		}
	}
}
