using UnityEngine;
using System.Collections;

public class TikiLoadGameManager : MonoBehaviour {
	
	public Transform LoadGameUI;
	public GameObject GameRow;
	public int NumberOfRows = 4;
	public float BeginY = 0.26f;
	public float EndY = -0.155f;
	public Texture2D LonosLagoon;
	public Texture2D LostTemple;
	public Texture2D FireMountain;
	
	protected static float rowIncrement;
	protected static int topRowIndex;
	protected static GameSession currentSession;
	protected static TikiLoadGameManager instance;
	
	protected void Awake() {
		instance = this;
		rowIncrement = (EndY - BeginY)/NumberOfRows;
	}
	
	public static GameSessionCollection GameData {
		get { 
			if (DocumentManager.CurrentDocument != null) {
				return (GameSessionCollection)DocumentManager.CurrentDocument.Data;
			}
			return null;
		}
	}	
	
	public static Transform Table {
		get {
			if (instance.LoadGameUI != null) {
				return instance.LoadGameUI.Find("Data");
			}
			return null;
		}
	}
	
	public static GameSession CurrentSession  {
		set { currentSession = value; }
		get { return currentSession; }
	}
	
	public static void SetSession(GameSession session, Transform selectedRow) {
		// Clear row color backgrounds
		foreach (Transform row in Table) {
			GUITexture hot =  row.transform.Find("Hotspot").guiTexture;
			hot.color = new Color(hot.color.r, hot.color.g, hot.color.b, 0f);
		}

		// Set the current game session
		currentSession  = session;
		
		// Set color background for selected row
		selectedRow.guiTexture.color = 
				new Color(selectedRow.guiTexture.color.r, 
					      selectedRow.guiTexture.color.g, 
					      selectedRow.guiTexture.color.b, .5f);
	}
	
	public static void LoadGameData() {
		// Read and create the data rows that will be displayed on the board.
	
		// Set the top row the first index
		topRowIndex = 0;
		
		// Create the data rows
		CreateRowData();
	}
	
	public static void Clear() {
		currentSession = null;
		if (Table != null) {
			// Clear out game info: the rows under the table
			ArrayList list = new ArrayList();
			foreach (Transform row in Table) {
				list.Add(row.gameObject);
			}
			
			while (list.Count > 0) {
				Destroy( (GameObject) list[list.Count-1]);
				list.Remove(list[list.Count-1]);
			}
		}		
	}
	
	protected static void CreateRowData() {
		if (GameData != null) {
			
			// Remove old rows
			ArrayList list = new ArrayList();
			foreach (Transform transform in Table) {
				list.Add(transform);	
			}
			
			foreach (Transform transform in list) {
				Destroy(transform.gameObject);
			}
						
			// Create the rows from the current top row index
			int i = 0;
			for (int rowIndex = topRowIndex; rowIndex < (topRowIndex + instance.NumberOfRows); rowIndex++) {
				// Make sure we are creating within our available data values
				if (rowIndex < GameData.Sessions.Count) {
					// Get game session data row
					GameSession session = (GameSession)GameData.Sessions[rowIndex];
					
					// Create game object
					GameObject row = CreateRow(session);
					
					// Move the row to its place in the table
					row.transform.Translate(new Vector3(0, i * rowIncrement, 0));
					
					// Set the session value so we know when we click which row was selected
					SelectSavedGame select = (SelectSavedGame)row.GetComponentInChildren(typeof(SelectSavedGame));
					select.Session = session;
					
					// Set the dialog values
					DeleteSavedGame del = (DeleteSavedGame)row.GetComponentInChildren(typeof(DeleteSavedGame));
					del.DialogTransform = instance.transform.parent.Find("YesNoDialog");	
					
					// Set row background color for selected game
					if (currentSession == session) {
						GUITexture hot = row.transform.Find("Hotspot").guiTexture;
						hot.color = new Color(hot.color.r, hot.color.g, hot.color.b, .09f);
					}				
					
				}
				
				i++;
			}
		}
	}
	
	public static void NextPage() {
		if (GameData != null && topRowIndex + 1 < GameData.Sessions.Count) {
			topRowIndex++;
			CreateRowData();
		}
	}
	
	public static void PreviousPage() {
		if (GameData != null && topRowIndex - 1 >= 0) {
			topRowIndex--;
			CreateRowData();
		}
	}
	
	protected static GameObject CreateRow(GameSession session) {
		GameObject row = null;
		
		
		if (instance.GameRow != null && Table != null) {
			row = (GameObject)Instantiate(instance.GameRow);
			
			// Set parent gameobject
			row.transform.parent = Table;
			
			// Set position
			row.transform.localPosition = new Vector3(0, 0.26f, 0);
		
			// Set scaling
			row.transform.localScale = new Vector3(1, 1, 1);	
			
			// Set text
			Transform courseCell= row.transform.Find("Course");
			GUITexture course = (GUITexture)courseCell.gameObject.GetComponent(typeof(GUITexture));
			switch(session.Description) {
				case "Lono's Lagoon":
					course.texture = instance.LonosLagoon;
					break;
				case "Lost Temple":
					course.texture = instance.LostTemple;
					break;
				case "Fire Mountain":
					course.texture = instance.FireMountain;
					break;
			}
			
			GUIText name = (GUIText)row.transform.Find("Name").gameObject.GetComponent(typeof(GUIText));
			name.text = session.Name;
			
			GUIText players = (GUIText)row.transform.Find("Players").gameObject.GetComponent(typeof(GUIText));
			players.text = session.Players.Count.ToString();
			
			GUIText level = (GUIText)row.transform.Find("Hole").gameObject.GetComponent(typeof(GUIText));
			level.text = session.CurrentLevel.Name;
		}
		
		return row;
	}
	
}
