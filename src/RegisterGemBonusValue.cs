/*
 * On Start, hands this object's GUIText to GemPickup's static GemBonusValue.
 */
using UnityEngine;

public class RegisterGemBonusValue : MonoBehaviour
{
	void Start()
	{
		GemPickup.GemBonusValue = transform.gameObject.guiText;
	}
}
