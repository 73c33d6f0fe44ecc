/*
 * Each frame turns this object to face the camera without tilting, then rolls it a quarter turn; a
 * missing camera is fetched from the gameplay manager.
 */
using UnityEngine;

public class BillboardMask : UnityEngine.MonoBehaviour
{
	public UnityEngine.Camera cameraToLookAt;
	public bool Running = true;
	
	
	public BillboardMask()
	{
	}

	void Update()
	{
		if (Running && cameraToLookAt != null)
		{
			Vector3 v = cameraToLookAt.transform.position - transform.position;
			// Only the height gap is left in v, so the look target sits at this object's own
			// height.
			v.z = v.x = 0.0f;
			transform.LookAt(cameraToLookAt.transform.position - v);
			transform.Rotate( 0, 0, -90);
		}
		else if (cameraToLookAt == null)
		{
			cameraToLookAt = (Camera)TikiGamePlayManager.Instance.MainCamera.GetComponent(typeof(Camera));
		}
	}
}
