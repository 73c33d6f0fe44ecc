/*
 * On mouse release, finds the YesNoDialog on the parent object and confirms or cancels it by Type;
 * without such a dialog nothing happens.
 */
using System;
using UnityEngine;

public class YesNoDialogButton : MonoBehaviour
{
	public YesNoDialogButtonTypes Type;

	void OnMouseUp()
	{		
		if (transform.parent != null && transform.parent.gameObject != null)
		{
			YesNoDialog dialog = (YesNoDialog) transform.parent.gameObject.GetComponent(typeof(YesNoDialog));
			if (dialog != null)
			{
				if (Type == YesNoDialogButtonTypes.Yes)
				{
					dialog.Confirm();
				}
				else if (Type == YesNoDialogButtonTypes.No)
				{
					dialog.Cancel();
				}
			}
		}
	}
}
