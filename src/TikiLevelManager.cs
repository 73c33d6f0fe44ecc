/*
 * Builds the ordered list of scenes for a course name and, when a hole's scene starts, places
 * every player's ball and fills the par and hole-number labels. CreateLevels returns the sequence
 * a session plays, and LoadLevel opens one entry's scene by its UnityName. InitializeLevel then
 * reads the session's current level and, for holes only, spawns ball models, appends a score entry
 * per player and starts the DisplayHole coroutine. Finish is its counterpart: it unregisters and
 * destroys the balls InitializeLevel created. State is shared through the GameManager singleton's
 * current session and its IsLoadedGame flag, which InitializeLevel clears after restoring a saved
 * game once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TikiLevelManager : MonoBehaviour, ILevelManager
{
	/// <summary>
	/// Label for the hole's par. DisplayHole waits until this and the two labels below are assigned
	/// before writing to them.
	/// </summary>
	public GUIText ParValue;
	/// <summary>
	/// Label for the hole's display name, which is Hole.Name and not the scene number in UnityName.
	/// </summary>
	public GUIText HoleNumber;
	/// <summary>
	/// Second label that gets the same hole name as HoleNumber.
	/// </summary>
	public GUIText HoleNumberStroke;
    /// <summary>
    /// Prefab cloned once per player on each hole. When it is unassigned, no ball model is created,
    /// and the hidden-ball setup in InitializeLevel is skipped.
    /// </summary>
    public GameObject GolfBallNormal;
    /// <summary>
    /// Sideways gap in world units between neighbouring players' balls on the tee, used only when
    /// there is more than one player.
    /// </summary>
    protected float ballSpread = 0.333f;
	
	/// <summary>
	/// Set by Awake, so it holds the most recently awakened manager and stays null until one has
	/// awakened.
	/// </summary>
	protected static TikiLevelManager instance;
	
	public static TikiLevelManager Instance
	{
		get
		{ return instance; }
	}
	#region MonoBehaviour Members
	
	/// <summary>
	/// Registers this component as the shared instance and clears the end-screen flag each time a
	/// scene containing it loads.
	/// </summary>
	void Awake( )
	{
		instance = this;
        EndScreenManager.IsEnd = false;
	}
	
	#endregion
	
	#region ILevelManager Members
	
	/// <summary>
	/// Maps a course name, compared case-insensitively through ToLower, to the levels played in
	/// order. Each course is eighteen holes, then that course's finish scene, then the title
	/// screen. "new" yields only the title screen, and "testing" yields a single hole. Any other
	/// name yields an empty array. A null sessionId throws at ToLower.
	/// </summary>
	public Level[] CreateLevels( string sessionId )
	{
		// An untyped list is used so that Hole and Level entries can be mixed; they are converted
		// to a typed array at the end.
		ArrayList levels  = new ArrayList( );
		
		switch( sessionId.ToLower( ) )
		{
			case "new":
				{
                    Level levelTitle = new Level("Title Screen", "TitleScreen", false);
                    levels.Add(levelTitle);
					break;
				}
			case "lono's lagoon":
				{
                    // Name is the hole number shown to the player and stored in score entries,
                    // while UnityName is the scene that LoadLevel opens. They differ here: display
                    // hole 1 loads the scene named Course1Hole16.
                    Hole hole1 = new Hole(3, new GameVector3(28.33625f, 11.57829f, -9.90602f), new GameVector3(0, 343.9458f, 0));
					hole1.Name = "1";
					hole1.UnityName = "Course1Hole16";
					levels.Add( hole1 );
			
                    Hole hole2 = new Hole(3, new GameVector3(13.33625f, 8.57829f, 7), new GameVector3(0f, 0f, 0f));
					hole2.Name = "2";
					hole2.UnityName = "Course1Hole1";
					levels.Add( hole2 );
					
                    Hole hole3 = new Hole(4, new GameVector3(10.33625f, 11.57829f, -3.90602f), new GameVector3(0f, 0f, 0f));
					hole3.Name = "3";
					hole3.UnityName = "Course1Hole18";
					levels.Add( hole3 );
					
                    Hole hole4 = new Hole(3, new GameVector3(13.33625f, 9.57829f, 6.90602f), new GameVector3(0, 22.59142f, 0));
					hole4.Name = "4";
					hole4.UnityName = "Course1Hole3";
					levels.Add( hole4 );
					
                    Hole hole5 = new Hole(4, new GameVector3(6.506293f, 9, 3.776376f), new GameVector3(0f, 34.35378f, 0f));
					hole5.Name = "5";
					hole5.UnityName = "Course1Hole4";
					// Only this hole on the course sets a fly-over offset. The other holes keep
					// whatever Hole assigns by default.
					hole5.FlyOverStartOffset = new GameVector3(0f, 4f, -10f);
					levels.Add( hole5 );
					
                    Hole hole6 = new Hole(3, new GameVector3(15, 8, 7), new GameVector3(0f, 356.6829f, 0f));
					hole6.Name = "6";
					hole6.UnityName = "Course1Hole6";
					levels.Add( hole6 );
					
                    Hole hole8 = new Hole(4, new GameVector3(39.33625f, 7.57829f, 29.90602f), new GameVector3(0f, 273.2341f, 0f));
					hole8.Name = "7";
					hole8.UnityName = "Course1Hole8";
					levels.Add( hole8 );
					
                    Hole hole9 = new Hole(5, new GameVector3(17.33625f, 9.77912f, 46.90602f), new GameVector3(0f, 319.8418f, 0f));
					hole9.Name = "8";
					hole9.UnityName = "Course1Hole9";
					levels.Add( hole9 );
					
                    Hole hole10 = new Hole(4, new GameVector3(30.33625f, 18.57829f, 42.90602f), new GameVector3(0f, 270.3105f, 0f));
					hole10.Name = "9";
					hole10.UnityName = "Course1Hole10";
					levels.Add( hole10 );
					
                    Hole hole11 = new Hole(3, new GameVector3(8.33625f, 8.860534f, 5.90602f), new GameVector3(0f, 14.38294f, 0f));
					hole11.Name = "10";
					hole11.UnityName = "Course1Hole11";
					levels.Add( hole11 );
					
                    Hole hole12 = new Hole(4, new GameVector3(44.33625f, 8.57829f, 60.90602f), new GameVector3(0f, 257.5822f, 0f));
					hole12.Name = "11";
					hole12.UnityName = "Course1Hole12";
					levels.Add( hole12 );
					
                    Hole hole13 = new Hole(5, new GameVector3(35.33625f, 9.57829f, 5.90602f), new GameVector3(0f, 270.9005f, 0f));
					hole13.Name = "12";
					hole13.UnityName = "Course1Hole13";
					levels.Add( hole13 );
					
                    Hole hole14 = new Hole(4, new GameVector3(42.33625f, 13.57829f, 1.90602f), new GameVector3(0f, 352.5966f, 0f));
					hole14.Name = "13";
					hole14.UnityName = "Course1Hole17";
					levels.Add( hole14 );
					
                    Hole hole15 = new Hole(4, new GameVector3(7, 8, 2), new GameVector3(0f, 341.2526f, 0f));
					hole15.Name = "14";
					hole15.UnityName = "Course1Hole2";
					levels.Add( hole15 );
					
                    Hole hole16 = new Hole(3, new GameVector3(14.33625f, 12.57829f, 8.90602f), new GameVector3(0f, 51.47486f, 0f));
					hole16.Name = "15";
					hole16.UnityName = "Course1Hole5";
					levels.Add( hole16 );
					
                    Hole hole17 = new Hole(4, new GameVector3(13.33625f, 9.57829f, 9.90602f), new GameVector3(0f, 0f, 0f));
					hole17.Name = "16";
					hole17.UnityName = "Course1Hole7";
					levels.Add( hole17 );
					
                    Hole hole18 = new Hole(4, new GameVector3(12.33625f, 10.57829f, 3.90602f), new GameVector3(0f, 355.8842f, 0f));
					hole18.Name = "17";
					hole18.UnityName = "Course1Hole14";
					levels.Add( hole18 );
					
                    Hole hole19 = new Hole(3, new GameVector3(11, 43.57829f, 31.90602f), new GameVector3(0f, 351.2104f, 0f));
					hole19.Name = "18";
					hole19.UnityName = "Course1Hole15";
					levels.Add( hole19 );
					
                    // The finish and title entries are plain Levels, so InitializeLevel's cast to
                    // Hole fails for them and no balls or labels are set up.
                    Level levelEnd = new Level("Course 1 End", "Course1Finish", false);
                    levels.Add(levelEnd);
					
                    Level levelTitle = new Level("Title Screen", "TitleScreen", false);
                    levels.Add(levelTitle);
					break;
				}
			case "lost temple":
				{
                    // On this course every hole sets both fly-over offsets, and a few also
                    // override FlyOverDuration.
                    Hole hole1 = new Hole(3, new GameVector3(10.33625f, 43.57829f, 73.90602f), new GameVector3(0f, 180f, 0f));
					hole1.Name = "1";
					hole1.UnityName = "Course2Hole2";
					hole1.FlyOverStartOffset = new GameVector3(-10f, 5f, 10f);
					hole1.FlyOverEndOffset = new GameVector3(10f, 5f, 10f);
					levels.Add( hole1 );
			
                    Hole hole2 = new Hole(3, new GameVector3(10.33625f, 43, 78.90602f), new GameVector3(0f, 180f, 0f));
					hole2.Name = "2";
					hole2.UnityName = "Course2Hole3";
					hole2.FlyOverStartOffset = new GameVector3(0f, 5f, 15f);
					hole2.FlyOverEndOffset = new GameVector3(-5f, 5f, -10f);
					levels.Add( hole2 );
					
                    Hole hole3 = new Hole(4, new GameVector3(10.33625f, 43, 78.90602f), new GameVector3(0f, 180f, 0f));
					hole3.Name = "3";
					hole3.UnityName = "Course2Hole4";
					hole3.FlyOverStartOffset = new GameVector3(-3f, 7f, 8f);
					hole3.FlyOverEndOffset = new GameVector3(6f, 0f, -7f);
					hole3.FlyOverDuration = 15;
					levels.Add( hole3 );
					
                    Hole hole4 = new Hole(5, new GameVector3(10.33625f, 43, 78.90602f), new GameVector3(0f, 180f, 0f));
					hole4.Name = "4";
					hole4.UnityName = "Course2Hole5";
					hole4.FlyOverStartOffset = new GameVector3(0f, 5f, 34f);
					hole4.FlyOverEndOffset = new GameVector3(5f, 0f, -10f);
					hole4.FlyOverDuration = 15;
					levels.Add( hole4 );
					
                    Hole hole5 = new Hole(3, new GameVector3(10.21339f, 42.1569f, 86.90342f), new GameVector3(0, 180, 0));
					hole5.Name = "5";
					hole5.UnityName = "Course2Hole6";
					hole5.FlyOverStartOffset = new GameVector3(0f, 5f, 34f);
					hole5.FlyOverEndOffset = new GameVector3(5f, 2f, -5f);
					levels.Add( hole5 );
					
                    Hole hole6 = new Hole(4, new GameVector3(10.33625f, 42.25f, 78.90602f), new GameVector3(0f, 180f, 0f));
					hole6.Name = "6";
					hole6.UnityName = "Course2Hole7";
					hole6.FlyOverStartOffset = new GameVector3(0f, 5f, 28f);
					hole6.FlyOverEndOffset = new GameVector3(5f, 2f, -5f);
					levels.Add( hole6 );
					
                    Hole hole7 = new Hole(5, new GameVector3(26f, 42f, 72f), new GameVector3(0f, 180f, 0f));
					hole7.Name = "7";
					hole7.UnityName = "Course2Hole8";
					hole7.FlyOverStartOffset = new GameVector3(14f, 8f, 8f);
					hole7.FlyOverEndOffset = new GameVector3(-9f, 7f, -1f);
					levels.Add( hole7 );
					
                    Hole hole8 = new Hole(3, new GameVector3(17.33625f, 42, 104.90602f), new GameVector3(0f, 191.9149f, 0f));
					hole8.Name = "8";
					hole8.UnityName = "Course2Hole9";
					hole8.FlyOverStartOffset = new GameVector3(0f, 8f, 10f);
					hole8.FlyOverEndOffset = new GameVector3(-9f, 7f, -5f);
					levels.Add( hole8 );
					
                    Hole hole9 = new Hole(4, new GameVector3(18.33625f, 30f, 81.90602f), new GameVector3(0f, 192.3214f, 0f));
					hole9.Name = "9";
					hole9.UnityName = "Course2Hole10";
					hole9.FlyOverStartOffset = new GameVector3(12f, 8f, 17f);
					hole9.FlyOverEndOffset = new GameVector3(-9f, 4f, -5f);
					levels.Add( hole9 );
					
                    Hole hole10 = new Hole(3, new GameVector3(13.03242f, 31.1f, 92.92488f), new GameVector3(0, 194.6678f, 0));
					hole10.Name = "10";
					hole10.UnityName = "Course2Hole11";
					hole10.FlyOverStartOffset = new GameVector3(12f, 8f, 17f);
					hole10.FlyOverEndOffset = new GameVector3(-9f, 4f, -5f);
					levels.Add( hole10 );
					
					 Hole hole11 = new Hole(5, new GameVector3(-32.33625f, 37f, 17.90602f), new GameVector3(0, 2.576169f, 0));
					hole11.Name = "11";
					hole11.UnityName = "Course2Hole12";
					hole11.FlyOverStartOffset = new GameVector3(-10f, 8f, 8f);
					hole11.FlyOverEndOffset = new GameVector3(7f, 0f, 8f);
					levels.Add( hole11 );
					
                    Hole hole12 = new Hole(4, new GameVector3(0.33625f, 25.57829f, 17.90602f), new GameVector3(0f, 180f, 0f));
					hole12.Name = "12";
					hole12.UnityName = "Course2Hole13";
					hole12.FlyOverStartOffset = new GameVector3(-10f, 8f, -12f);
					hole12.FlyOverEndOffset = new GameVector3(-10f, 3f, 8f);
					levels.Add( hole12 );
					
                    Hole hole13 = new Hole(6, new GameVector3(33.76952f, 13.72847f, 16.90585f), new GameVector3(0f, 270.1505f, 0f));
					hole13.Name = "13";
					hole13.UnityName = "Course2Hole14";
					hole13.FlyOverStartOffset = new GameVector3(20f, -14f, -36f);
					hole13.FlyOverEndOffset = new GameVector3(-28f, 35f, 25f);
					levels.Add( hole13 );
					
                    Hole hole14 = new Hole(3, new GameVector3(-42.33625f, 33.57829f, 71.90602f), new GameVector3(0, 129.4473f, 0));
					hole14.Name = "14";
					hole14.UnityName = "Course2Hole15";
					hole14.FlyOverStartOffset = new GameVector3(-18f, 8f, -1f);
					hole14.FlyOverEndOffset = new GameVector3(10f, 3f, 5f);
					levels.Add( hole14 );
					
                    Hole hole15 = new Hole(3, new GameVector3(-109.33625f, 50.27829f, 94.90602f), new GameVector3(0, 131.3447f, 0));
					hole15.Name = "15";
					hole15.UnityName = "Course2Hole16";
					hole15.FlyOverStartOffset = new GameVector3(-31f, 30f, 26f);
					hole15.FlyOverEndOffset = new GameVector3(0f, 0f, -20f);
					hole15.FlyOverDuration = 25f;
					levels.Add( hole15 );
					
                    Hole hole16 = new Hole(4, new GameVector3(-10.33625f, -6.57829f, 197.90602f), new GameVector3(0, 167.4144f, 0));
					hole16.Name = "16";
					hole16.UnityName = "Course2Hole17";
					hole16.FlyOverStartOffset = new GameVector3(-30f, 26f, 53f);
					hole16.FlyOverEndOffset = new GameVector3(20f, 3f, -11f);
					hole16.FlyOverDuration = 20f;
					levels.Add( hole16 );
					
					Hole hole17 = new Hole(6, new GameVector3(4.33625f, 42.87829f, 93.90602f), new GameVector3(0, 174.7361f, 0));
					hole17.Name = "17";
					hole17.UnityName = "Course2Hole1";
					hole17.FlyOverStartOffset = new GameVector3(-17f, 23f, 37f);
					hole17.FlyOverEndOffset = new GameVector3(20f, 3f, -11f);
					levels.Add( hole17 );
					
                    Hole hole18 = new Hole(4, new GameVector3(-10.33625f, -6.57829f, 197.90602f), new GameVector3(0, 163.9487f, 0));
					hole18.Name = "18";
					hole18.UnityName = "Course2Hole18";
					hole18.FlyOverStartOffset = new GameVector3(-17f, 31f, 63f);
					hole18.FlyOverEndOffset = new GameVector3(20f, 3f, -11f);
					levels.Add( hole18 );
					
                    Level levelEnd = new Level("Course 2 End", "Course2Finish", false);
                    levels.Add(levelEnd);
					
                    Level levelTitle = new Level("Title Screen", "TitleScreen", false);
                    levels.Add(levelTitle);
					break;
				}
			case "fire mountain":
				{
                    // Holes are added in display order, which is not scene order. For example,
                    // display hole 7 loads Course3Hole4, after Course3Hole8.
                    Hole hole2 = new Hole(3, new GameVector3(-55.33625f, 16.57829f, 31.90602f), new GameVector3(0f, 231f, 0f));
					hole2.Name = "1";
					hole2.UnityName = "Course3Hole2";
                    hole2.FlyOverStartOffset = new GameVector3(0f, 5f, 15f);
                    hole2.FlyOverEndOffset = new GameVector3(5f, 0f, -10f);
					hole2.FlyOverDuration = 15;
					levels.Add( hole2 );
					
                    Hole hole3 = new Hole(4, new GameVector3(-56.33625f, 16.57829f, 31.90602f), new GameVector3(0f, 286f, 0f));
					hole3.Name = "2";
					hole3.UnityName = "Course3Hole3";
					hole3.FlyOverStartOffset = new GameVector3(0f, 15f, 45f);
					hole3.FlyOverEndOffset = new GameVector3(5f, 20f, -20f);
					hole3.FlyOverDuration = 15;
					levels.Add( hole3 );
					
                    Hole hole5 = new Hole(4, new GameVector3(-66.33625f, 14.57829f, 28.90602f), new GameVector3(0f, 234f, 0f));
					hole5.Name = "3";
					hole5.UnityName = "Course3Hole5";
					hole5.FlyOverStartOffset = new GameVector3(-20f, 15f, -70f);
					hole5.FlyOverEndOffset = new GameVector3(-30f, 30f, -40f);
					hole5.FlyOverDuration = 15;
					levels.Add( hole5 );
					
                    Hole hole6 = new Hole(4, new GameVector3(-8.33625f, 31.57829f, 74.90602f), new GameVector3(0f, 214f, 0f));
					hole6.Name = "4";
					hole6.UnityName = "Course3Hole6";
					hole6.FlyOverStartOffset = new GameVector3(-20f, 10f, 20f);
					hole6.FlyOverEndOffset = new GameVector3(20f, 30f, -70f);
					hole6.FlyOverDuration = 15;
					levels.Add( hole6 );
					
                    Hole hole7 = new Hole(5, new GameVector3(-19.33625f, 31.57829f, 28.90602f), new GameVector3(0, 0, 0));
					hole7.Name = "5";
					hole7.UnityName = "Course3Hole7";
					hole7.FlyOverStartOffset = new GameVector3(-5f, 5f, 50f);
					hole7.FlyOverEndOffset = new GameVector3(20f, 20f, -60f);
					hole7.FlyOverDuration = 15;
					levels.Add( hole7 );
					
                    Hole hole8 = new Hole(4, new GameVector3(49.33625f, 28.57829f, 67.90602f), new GameVector3(0f, 257f, 0f));
					hole8.Name = "6";
					hole8.UnityName = "Course3Hole8";
					hole8.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole8.FlyOverEndOffset = new GameVector3(20f, 15f, -20f);
					hole8.FlyOverDuration = 15;
					levels.Add( hole8 );
					
                    Hole hole4 = new Hole(3, new GameVector3(-118.33625f, 40.57829f, 28.90602f), new GameVector3(0f, 182f, 0f));
					hole4.Name = "7";
					hole4.UnityName = "Course3Hole4";
					hole4.FlyOverStartOffset = new GameVector3(-30f, 25f, -90f);
					hole4.FlyOverEndOffset = new GameVector3(20f, 20f, -20f);
					hole4.FlyOverDuration = 15;
					levels.Add( hole4 );
					
					Hole hole9 = new Hole(5, new GameVector3(53.33625f, 23f, 80.90602f), new GameVector3(0, 239f, 0));
					hole9.Name = "8";
					hole9.UnityName = "Course3Hole9";
					hole9.FlyOverStartOffset = new GameVector3(-20f, 10f, 20f);
					hole9.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole9.FlyOverDuration = 15;
					levels.Add( hole9 );
					
                    Hole hole10 = new Hole(4, new GameVector3(22.33625f, 24.57829f, -17.90602f), new GameVector3(0f, 12f, 0f));
					hole10.Name = "9";
					hole10.UnityName = "Course3Hole10";
					hole10.FlyOverStartOffset = new GameVector3(10f, 3f, -35f);
					hole10.FlyOverEndOffset = new GameVector3(-20f, 10f, 20f);
					hole10.FlyOverDuration = 15;
					levels.Add( hole10 );
					
                    Hole hole11 = new Hole(3, new GameVector3(86f, 27f, 4.8f), new GameVector3(0, 0, 0));
					hole11.Name = "10";
					hole11.UnityName = "Course3Hole11";
					hole11.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole11.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole11.FlyOverDuration = 15;
					levels.Add( hole11 );
					
                    Hole hole12 = new Hole(4, new GameVector3(75.33625f, 19.57829f, 62.90602f), new GameVector3(0, 0, 0));
					hole12.Name = "11";
					hole12.UnityName = "Course3Hole12";
					hole12.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole12.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole12.FlyOverDuration = 15;
					levels.Add( hole12 );
					
                    Hole hole13 = new Hole(4, new GameVector3(118f, 21.57829f, 44.90602f), new GameVector3(0f, 268f, 0f));
					hole13.Name = "12";
					hole13.UnityName = "Course3Hole13";
					hole13.FlyOverStartOffset = new GameVector3(20f, 5f, -20f);
					hole13.FlyOverEndOffset = new GameVector3(-50f, 5f, 50f);
					hole13.FlyOverDuration = 15;
					levels.Add( hole13 );
					
                    Hole hole14 = new Hole(5, new GameVector3(49.33625f, 14.57829f, 63.90602f), new GameVector3(0, 0, 0));
					hole14.Name = "13";
					hole14.UnityName = "Course3Hole14";
					hole14.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole14.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole14.FlyOverDuration = 15;
					levels.Add( hole14 );
					
                    Hole hole15 = new Hole(5, new GameVector3(31.33625f, 15.57829f, 111.90602f), new GameVector3(0, 0, 0));
					hole15.Name = "14";
					hole15.UnityName = "Course3Hole15";
					hole15.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole15.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole15.FlyOverDuration = 15;
					levels.Add( hole15 );
					
                    Hole hole16 = new Hole(3, new GameVector3(17.33625f, 15.57829f, 28.90602f), new GameVector3(0, 0, 0));
					hole16.Name = "15";
					hole16.UnityName = "Course3Hole16";
					hole16.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole16.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole16.FlyOverDuration = 15;
					levels.Add( hole16 );
					
                    Hole hole17 = new Hole(6, new GameVector3(96.33625f, 17.57829f, 11.90602f), new GameVector3(0f, 271f, 0f));
					hole17.Name = "16";
					hole17.UnityName = "Course3Hole17";
					hole17.FlyOverStartOffset = new GameVector3(30f, 5f, -15f);
					hole17.FlyOverEndOffset = new GameVector3(-40f, 10f, 40f);
					hole17.FlyOverDuration = 15;
					levels.Add( hole17 );
					
                    Hole hole18 = new Hole(4, new GameVector3(9.33625f, 55.57829f, -6.90602f), new GameVector3(0, 0, 0));
					hole18.Name = "17";
					hole18.UnityName = "Course3Hole18";
					hole18.FlyOverStartOffset = new GameVector3(-40f, 5f, 40f);
					hole18.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole18.FlyOverDuration = 15;
					levels.Add( hole18 );
					
                    // The first argument is the value DisplayHole writes to ParValue as hole.Par;
                    // this hole's value is 8.
                    Hole hole19 = new Hole(8, new GameVector3(30.33625f, 18.57829f, 72.90602f), new GameVector3(0, 0f, 0));
					hole19.Name = "18";
					hole19.UnityName = "Course3Hole19";
					hole19.FlyOverStartOffset = new GameVector3(-20f, 5f, 20f);
					hole19.FlyOverEndOffset = new GameVector3(20f, 10f, -20f);
					hole19.FlyOverDuration = 15;
					levels.Add( hole19 );
						
                    Level levelEnd = new Level("Course 3 End", "Course3Finish", false);
                    levels.Add(levelEnd);
					
                    Level levelTitle = new Level("Title Screen", "TitleScreen", false);
                    levels.Add(levelTitle);
					break;
				}
			case "testing":
				{
                    // The test session has one hole and no finish or title entries after it.
                    Hole hole18 = new Hole(4, new GameVector3(45.33625f, 33f, 147f), new GameVector3(0, 0, 0));
					hole18.Name = "1";
					hole18.UnityName = "Course1Hole7";
					levels.Add( hole18 );
					break;
				}
		}
		
		// ToArray with typeof(Level) builds a Level[] and needs every element to be assignable to
		// Level, as the Hole entries are.
		return(Level[])levels.ToArray( typeof( Level ) );
	}

	/// <summary>
	/// The hole is read from the session's current level, not from the argument. Nothing happens
	/// without a session or when that level isn't a Hole. Per player, it computes a tee position,
	/// restores saved placement or starts a fresh score entry, then builds the ball model.
	/// </summary>
	public void InitializeLevel( Level level )
	{
		if( GameManager.Instance.CurrentSession != null )
		{
 
			// The as-cast gives null for title and finish levels, so only playable holes go
			// through the setup below.
			Hole hole = GameManager.Instance.CurrentSession.CurrentLevel as Hole;
			if( hole != null )
			{
				// The coroutine is started by name and keeps polling until the labels exist,
				// because they may not be assigned yet when this runs.
				StartCoroutine( "DisplayHole", hole );
				
				Screen.showCursor = false;
					
				// Zero means no leader picked yet. Among players who already have scores, the one
				// with the strictly lowest current score is made current and tees off first.
				int lowestScore = 0;
				foreach( TikiPlayer player in GameManager.Instance.CurrentSession.Players )
				{
					Vector3 position = new Vector3( 
						hole.StartPosition.X, hole.StartPosition.Y, hole.StartPosition.Z );
					// The default quaternion is all zeros, but setting eulerAngles on the next
					// line replaces it completely.
					Quaternion rotation = new Quaternion( );
					rotation.eulerAngles = new Vector3(hole.StartRotation.X, hole.StartRotation.Y, hole.StartRotation.Z);
					
					// A single player sits exactly on the tee. With more players, the balls are
					// spread along x by ballSpread each.
					if( GameManager.Instance.CurrentSession.Players.Count > 1 )
					{
						// Example with two players: balloffset = 2 × 0.333 = 0.666. Player 0 gets
						// x − 0.666 + 0 + 0.333 = x − 0.333, and player 1 gets x − 0.666 + 0.333 +
						// 0.333 = x.
						float balloffset = GameManager.Instance.CurrentSession.Players.Count * ballSpread;
						position = new Vector3(position.x - balloffset + GameManager.Instance.CurrentSession.Players.IndexOf(player) * ballSpread + (balloffset / 2), position.y, position.z);
					}
					
					// A player who has not shot on the saved hole stays on its tee.
					if( GameManager.Instance.IsLoadedGame && player.CurrentScore.Value > 0 )
					{
						// The player whose turn was saved goes back to where their current stroke
						// started, so that stroke is replayed. Everyone else is placed where their
						// last stroke ended. The rotation follows the same rule.
						GameVector3 savedPosition = ( player != GameManager.Instance.CurrentSession.CurrentPlayer ) ? player.CurrentStroke.EndPosition : player.CurrentStroke.StartPosition;
						GameVector3 savedRotation = ( player != GameManager.Instance.CurrentSession.CurrentPlayer ) ? player.CurrentStroke.EndRotation : player.CurrentStroke.StartRotation;
						
						position = new Vector3( 
							savedPosition.X, savedPosition.Y, savedPosition.Z );
						rotation.eulerAngles = new Vector3(savedRotation.X, savedRotation.Y, savedRotation.Z);
					}
					else if( !GameManager.Instance.IsLoadedGame )
					{
						// Fresh holes only. On a resumed game, Finished and the score list come
						// from the save and are left alone.
						player.Finished = false;
						
						if( player.ScoreList.Count > 0 )
						{
							// This check runs before the new entry is appended below, so
							// CurrentScore still reflects the score list before this hole.
							// Example: previous-hole scores 5, 3, 3 pick the second player,
							// because a tie doesn't replace the earlier player. A leader whose
							// score value is 0 is treated as unset and replaced by the next player
							// with scores.
							if( lowestScore == 0 )
							{
								lowestScore = player.CurrentScore.Value;
								GameManager.Instance.CurrentSession.CurrentPlayerIndex = GameManager.Instance.CurrentSession.GetPlayerIndex( player );
							}
							else if( player.CurrentScore.Value < lowestScore )
							{
								lowestScore = player.CurrentScore.Value;
								GameManager.Instance.CurrentSession.CurrentPlayerIndex = GameManager.Instance.CurrentSession.GetPlayerIndex( player );
							}
						}
						// A new zeroed entry is appended for this hole, keyed by the level name,
						// and CurrentScoreIndex is moved onto it so that strokes are recorded
						// against this hole.
						player.ScoreList.Add( new TikiScore( GameManager.Instance.CurrentSession.CurrentLevel.Name, 0, 0 ) );
						
						player.CurrentScoreIndex = player.ScoreList.Count - 1;
					}
					
                    if (GolfBallNormal != null) {
                        // The ball is cloned at the computed tee or restored position and starts
                        // inactive. Its ball and mask textures come from the player's MaskId, with
                        // the mask showing the normal emotion.
                        player.Ball.Model = (GameObject)Instantiate(GolfBallNormal, position, rotation);
                        player.Ball.Model.active = false;
                        player.Ball.Model.transform.Find("ball").renderer.material.mainTexture = MaskManager.GetMaskDataById(player.MaskId).GetBallTexture();
                        player.Ball.Model.transform.Find("mask").renderer.material.mainTexture = MaskManager.GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Normal);

                        // The cast requires the prefab to carry a GolfBallReplayTarget. Register
                        // is paired with the Unregister in Finish.
                        GolfBallReplayTarget Target = (GolfBallReplayTarget)player.Ball.Model.GetComponent(typeof(GolfBallReplayTarget));
                        Target.Register();
                    }
					
					// On a fresh hole the ball starts hidden without its mask and unghosted. A
					// resumed game keeps whatever ball state it restored.
					if( ( player.Ball.Model != null ) && !GameManager.Instance.IsLoadedGame )
					{
						player.Ball.GhostedEnabled = false;
						player.Ball.State = GolfBallStates.HiddenNoMask;
					}
					
					player.Ball.Cursed = false;
				}
				
				// The flag is consumed here, so later holes in the same session take the
				// fresh-hole path. It is left unchanged when the current level isn't a hole.
				GameManager.Instance.IsLoadedGame = false;
			}
		}
	}
	
	/// <summary>
	/// Tears down each player's ball model: it unregisters the replay target, destroys the object,
	/// clears the reference and turns off UberEffect. Players without a model are skipped, so
	/// calling this twice is harmless.
	/// </summary>
	public void Finish( Level level )
	{
		if( GameManager.Instance.CurrentSession != null )
		{
			foreach( TikiPlayer player in GameManager.Instance.CurrentSession.Players )
			{
				if( player.Ball.Model != null )
				{
					GolfBallReplayTarget Target = (GolfBallReplayTarget)player.Ball.Model.GetComponent(typeof(GolfBallReplayTarget));
				    Target.Unregister();

                    Destroy(player.Ball.Model);
					player.Ball.Model = null;
					player.UberEffect = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the scene named by the level's UnityName. Hole setup happens later, when
	/// InitializeLevel runs in that scene.
	/// </summary>
	public void LoadLevel( Level level )
	{
		Application.LoadLevel( level.UnityName );
	}
	
	#endregion
 
 
	/// <summary>
	/// Each loop waits a frame at a time (yield 0) until its label is assigned. Only then are the
	/// par and hole name written, so this coroutine never finishes if a label stays null.
	/// </summary>
	protected IEnumerator DisplayHole( Hole hole )
	{
		while( ParValue == null )
		{
			yield return 0;
		}
		
		while( HoleNumber == null )
		{
			yield return 0;
		}
		
		while( HoleNumberStroke == null )
		{
			yield return 0;
		}
		
		// The main camera registers itself at Start, after InitializeLevel, so the blur is dropped
		// here, once the scene's registrations are in.
		if( ( TikiGamePlayManager.Instance != null ) && ( TikiGamePlayManager.Instance.MainCamera != null ) &&
			( QualitySettings.currentLevel < QualityLevel.Good ) )
		{
			// Motion blur is removed from the main camera only below the Good quality level and
			// only when the game-play manager and its camera exist.
			Destroy( TikiGamePlayManager.Instance.MainCamera.GetComponent( typeof( MotionBlur ) ) );
		}
		
		// Par is converted to text and the hole name is written to both labels.
		ParValue.text = hole.Par.ToString( );
		HoleNumber.text= hole.Name;
		HoleNumberStroke.text= hole.Name;
			
		StopCoroutine( "DisplayPar" ); 
	}
}
