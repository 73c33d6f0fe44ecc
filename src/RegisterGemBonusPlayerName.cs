/*
 * On Start, hands this object's GUIText to GemPickup's static PlayerName.
 */
using UnityEngine;

public class RegisterGemBonusPlayerName : MonoBehaviour 
{
    void Start()
    {
        GemPickup.PlayerName = transform.gameObject.guiText;
    }
}
