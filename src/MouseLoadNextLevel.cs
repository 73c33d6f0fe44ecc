using UnityEngine;

public class MouseLoadNextLevel : MonoBehaviour
{
	public string CourseName;
	
	/// <summary>
	/// Triggered when a mouse down event is sent out (when the user presses the mouse)
	/// </summary>
	void OnMouseDown()
	{
		if (GameManager.Instance != null && GameManager.Instance.CurrentSession != null)
		{
			if (CourseName != null && CourseName.Length > 0)
			{
				GameManager.Instance.CurrentSession.Levels.AddRange(GameManager.Instance.LoadedLevelManager.CreateLevels(CourseName));
				GameManager.Instance.CurrentSession.Description = CourseName;
			}
			
			GameManager.Instance.LoadNextLevel();
		}
	}
}
