/*
 * A dialog shown and hidden as a named StateManager state taken from its own State component;
 * Confirm and Cancel report true or false to OnDialogResult subscribers, then hide it. Start shows
 * it at once.
 */
using UnityEngine;

public class YesNoDialog : MonoBehaviour
{
	public string DialogMessage;
	public YesNoDialogResultEventHandler OnDialogResult;

	protected GUIText DialogText
	{
		get
		{
			return transform.Find("Dialog Text").guiText;
		}
	}
		
	protected State State
	{
		get
		{
			return gameObject.GetComponent(typeof(State)) as State;
		}
	}

	protected string DialogStateName
	{
		get
		{
			// Null when no State component is attached.
			return State != null ? State.Name : null;           
		}
	}

	void Start()
	{
		UpdateText();
		ShowDialog();
	}

	public void UpdateText()
	{
		if (DialogText != null)
		{
			DialogText.text = DialogMessage;
		}
	}

	public void Confirm()
	{
		if (OnDialogResult != null)
		{
			OnDialogResult(this, true);
		}
		HideDialog();
	}

	public void Cancel()
	{
		if (OnDialogResult != null)
		{
			OnDialogResult(this, false);
		}
		HideDialog();
	}

	public void ShowDialog()
	{
		UpdateText();
		StateManager.EnableState(DialogStateName);
	}

	public void HideDialog()
	{
		StateManager.DisableState(DialogStateName);
	}
}
