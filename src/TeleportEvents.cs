/*
 * Raises OnTeleportTriggerEnter with this object and the entering collider whenever a collider
 * enters its trigger.
 */
using UnityEngine;

public class TeleportEvents : MonoBehaviour
{
	public event TriggerEventHandler OnTeleportTriggerEnter;

	protected void OnTriggerEnter(Collider collider)
	{
		if (OnTeleportTriggerEnter != null)
			OnTeleportTriggerEnter(this.gameObject, collider);
	}
}
