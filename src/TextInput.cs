/*
 * Turns keystrokes into a text value for a GUIText, with a blinking cursor and repeated deletion
 * while a delete key is held. Start builds the ignore list from the comma-separated field and
 * takes the starting text from the display. Each frame, Update deletes on delete or backspace,
 * appends typed text unless it is ignored or over the limit, and toggles the cursor. Every change
 * goes through the TextValue setter, which redraws the display and raises the static
 * OnTextValueChanged event, so listeners also hear each cursor blink.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This class is used to detect text entry for the level
/// editor and options dialog boxes.
/// </summary>
public class TextInput : MonoBehaviour
{
	/// <summary>
	/// The text to display the input as.
	/// This can be null if you want to handle
	/// text feedback another way.
	/// </summary>
	public GUIText Text;
	
	/// <summary>
	/// Only TextLimitTypes.CharacterCount is checked in Update, and Limit is then cast to int, so
	/// 5.7 allows 5 characters and 0 blocks all typing.
	/// </summary>
	public TextLimitTypes LimitType;
	public float Limit = 0f;
	
	protected string textValue = "";
	
	/// <summary>
	/// Tracks the time since the last delete while holding the
	/// delete key.
	/// </summary>
	protected float delTime = 0f;
	
	/// <summary>
	/// The amount of time between deletes allowed when holding the
	/// delete key.
	/// </summary>
	public float DeleteSensitivity = 0.2f;
	
	/// <summary>
	/// Specifies whether or not to show a blinking cursor
	/// character on the display.
	/// </summary>
	public bool UseCursor = true;
	
	/// <summary>
	/// Tracks the time since the last cursor show/hide.
	/// </summary>
	protected float cursorTime = 0f;
	
	/// <summary>
	/// The amount of time between the cursor show/hide.
	/// </summary>
	public float CursorSpeed = 0.4f;
	
	/// <summary>
	/// Whether or not to show the cursor character on the
	/// display.  This keeps track of it between updates.
	/// </summary>
	protected bool showCursor = false;
	
	/// <summary>
	/// The character list to ignore.
	/// Characters can be entered separted like
	/// so: f,g,h,i,j
	/// </summary>
	public string CharacterIgnoreList;
	
	public bool IgnoreCharacterFilterCase = false;
	protected ArrayList ignoreList = new ArrayList();
	
	protected static TextInput instance;
	
	/// <summary>
	/// Gets or sets the text value.
	/// </summary>
	/// <value>
	/// The text value.
	/// </value>
	public string TextValue
	{
		get
		{
			return textValue;
		}
		set
		{
			textValue = value;
			
			if(UseCursor)
			{
				// The underscore is the cursor character, so text read back from the display loses
				// it; any underscore in the value is removed as well.
				textValue = textValue.Replace("_", "");
			}
			
			UpdateDisplay();
		}
	}
	
	public static TextInput Instance
	{
		get { return instance; }
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		// A one-character list is added whole; otherwise "f,g,,h" splits into "f", "g", "" and
		// "h", and the empty entry is skipped.
		if(CharacterIgnoreList.Length == 1)
		{
			CharacterIgnoreList.Replace(",", "");
			ignoreList.Add(CharacterIgnoreList);
		}
		else
		{
			string[] tIgnoreList = CharacterIgnoreList.Split(
			new char[]{','});
			
			foreach(string c in tIgnoreList)
			{
				if(c != null && c != string.Empty)
				{
					ignoreList.Add(c);
				}
			}	
		}
		
		LoadFromDisplay();
	}
	
	/// <summary>
	/// Update this instance.
	/// This is where we read the keyboard input
	/// and apply it to the text value.
	/// </summary>
	void Update()
	{
		//Delete countdown management.
		if(delTime >= DeleteSensitivity)
		{
			// delTime climbs each frame and drops to zero once it reaches DeleteSensitivity; a
			// held key deletes only on the zero frame, so with 0.2 one character goes roughly
			// every 0.2 seconds plus a frame.
			delTime = 0;
		}
		else
		{
			delTime += Time.deltaTime;
		}
		
		if(Input.anyKeyDown)
		{
			if(CheckForDelete(false))
			{
				DeleteCharacter();
			}
			else
			{
				// Lowercase is used only for the lookup, so ignore entries must be lowercase to
				// match, and the text as typed is what gets appended; the list matches the whole
				// inputString of the frame, not each character.
				string key = ((!IgnoreCharacterFilterCase)
				? Input.inputString
				: Input.inputString.ToLower());
				
				if(ignoreList.Contains(key) || key == "\t")
				{
					return;
				}
				else
				{	
					//Check the character limit (if set)
					if((LimitType == TextLimitTypes.CharacterCount &&
					TextValue.Length >= (int) Limit))
					{
						return;
					}

					// A key with no text, such as shift, appends an empty string, which still
					// redraws the display and raises the event.
					TextValue += Input.inputString;
				}
			}
		}
		else if(Input.anyKey)
		{
			if(CheckForDelete(true))
			{
				DeleteCharacter();
			}
		}
		
		//Check the state of the cursor
		//display if enabled
		if(UseCursor)
		{
			// With CursorSpeed 0.4 the cursor stays hidden for 0.2 seconds, shows for the next
			// 0.2, then hides again as the timer resets to zero.
			if(cursorTime >= CursorSpeed)
			{
				cursorTime = 0;
				showCursor = false;
				
				UpdateDisplay();
			}
			else if(cursorTime > (CursorSpeed / 2)
			&& !showCursor)
			{
				showCursor = true;
				
				UpdateDisplay();
				cursorTime += Time.deltaTime;
			}
			else
			{
				cursorTime += Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Determines if a character should be deleted
	/// </summary>
	/// <returns>
	/// true, if for delete was checked, false otherwise.
	/// </returns>
	protected bool CheckForDelete(bool isHoldCheck)
	{
		if(isHoldCheck)
		{
			return (Input.GetKey("delete") || Input.GetKey("backspace"))
			&& delTime == 0;
		}
		
		return Input.GetKey("delete") || Input.GetKey("backspace");	
	}
	
	/// <summary>
	/// Deletes a character.
	/// </summary>
	protected void DeleteCharacter()
	{
		if(textValue.Length-1 >= 0)
		{
			TextValue = TextValue.Substring(0, textValue.Length-1);
		}
	}
	
	/// <summary>
	/// Updates the display.
	/// </summary>
	protected void UpdateDisplay()
	{
		if(Text != null)
		{
			Text.text = TextValue;
		
			if(showCursor)
			{
				Text.text += "_";
			}
		}
		
		if(OnTextValueChanged != null)
		{
			OnTextValueChanged(this, TextValue);
		}
	}
	
	/// <summary>
	/// Loads from display.
	/// </summary>
	protected void LoadFromDisplay()
	{
		if(Text != null)
		{
			TextValue = Text.text;
		}
	}
	
	public static event InputTextValueChangedEventHandler OnTextValueChanged;
}
