using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Public interface used to call TransitionCamera
/// </summary>
public class EndScreenManager : MonoBehaviour
{
	public Transform CameraTarget;
	public Vector3 FirstPlacePosition;
	public Vector3 SecondPlacePosition;
	public Vector3 ThirdPlacePosition;
	public float StartDistance;
	public float EndDistance;
	public float StartHeight;
	public float EndHeight;	
	public float PanDuration;
	public float StartRotationSpeed;
	public float EndRotationSpeed;
	public float RotateDuration;
	public float RotationStart;
	public float BallStart = 0f;
	public float BallDelay;
	public Transform FirstPlaceForceField;
	public Transform SecondPlaceForceField;
	public Transform ThirdPlaceForceField;
	public float BoostAmount;
	public static bool IsEnd = false;

	// Internal members
	protected SmoothFollow smoothFollow;
	protected Rotater rotater;
	protected TikiPlayer firstPlace = null;
	protected TikiPlayer secondPlace = null;
	protected TikiPlayer thirdPlace = null;
	protected Transform mainCamera;
	
	/// <summary>
	/// Called once on start
	/// </summary>
	void Start() 
	{
		IsEnd = true;
		
		CreateBalls();
		StartCoroutine("FindCamera");
	}
	
	protected void CreateBalls()
	{
		if(GameManager.Instance != null && GameManager.Instance.CurrentSession != null)
		{
			//Get list of players in current session
			ArrayList playerList = new ArrayList();
			foreach(TikiPlayer player in GameManager.Instance.CurrentSession.Players){
				playerList.Add(player);
			}
		
			//Sort list in ascending order of total score
			ScoreComparer comparer = new ScoreComparer();
			playerList.Sort(comparer);
			
			//Get Top 3 players, if applicable
			firstPlace = (TikiPlayer)playerList[0];
            if (playerList.Count > 1)
            {
                secondPlace = (TikiPlayer)playerList[1];
            }
            if (playerList.Count > 2)
            {
                thirdPlace = (TikiPlayer)playerList[2];
            }
			
			/*  Instantiate Ball Prefabs  */
			InstantiatePlayer(firstPlace, FirstPlacePosition);
			if(secondPlace != null) {	
				InstantiatePlayer(secondPlace, SecondPlacePosition);
			}
			if(thirdPlace != null) {
				InstantiatePlayer(thirdPlace, ThirdPlacePosition);
			}
			
			if(FirstPlaceForceField != null) {
				FirstPlaceForceField.gameObject.active = false;
			}
			if(SecondPlaceForceField != null) {
				SecondPlaceForceField.gameObject.active = false;
			}
			if(ThirdPlaceForceField != null) {
				ThirdPlaceForceField.gameObject.active = false;
			}
		}
	}
	
	protected void InstantiatePlayer(TikiPlayer player, Vector3 position) 
	{
		Quaternion norot;
		norot = new Quaternion();
		norot.eulerAngles = new Vector3(0,0,0);
				
		if(TikiLevelManager.Instance != null && TikiLevelManager.Instance.GolfBallNormal != null) {
			player.Ball.Model = (GameObject)Instantiate(TikiLevelManager.Instance.GolfBallNormal, position, norot );
			player.Ball.Model.active = false;
			player.Ball.Model.transform.Find("ball").renderer.material.mainTexture = MaskManager.GetMaskDataById(player.MaskId).GetBallTexture();
			player.Ball.Model.transform.Find("mask").renderer.material.mainTexture = MaskManager.GetMaskDataById(player.MaskId).GetTextureByEmotion(MaskEmotions.Normal);
			player.Ball.Cursed = false;
			
			AudioSource ballSound = (AudioSource)player.Ball.Model.GetComponent(typeof(AudioSource));
			if (ballSound != null)
			{
				Destroy(ballSound);
			}
			player.Ball.GhostedEnabled = false;
	        player.Ball.State = GolfBallStates.Normal;
			player.MaskState = MaskStates.Idle;
		}
		player.Ball.GhostedEnabled = false;
	}
	
	protected IEnumerator FindCamera()
	{
		// Find Complete Camera Rig which is in the scene
		GameObject cameraRig;
		while ((cameraRig = GameObject.Find("Complete Camera Rig")) == null)
		{
			// Loop until it's found
			yield return null;
		}
		mainCamera = cameraRig.transform;
		
		// Kick off the camera transition, done as a coroutine so we can sync it up with ball movement times.  I.E. START BALL MOVEMENT ONLY AFTER THE CAMERA IS DONE PANNING
		// Why this is done instead of using CoroutineAnimationManager is that coroutines can return a wait time (used below in the yield) that will
		// wait until the time is past before it executes again
		StartCoroutine("StartCameraTransition");
		
		// Start the ball placement sequence
		StartCoroutine("StartBallSequence");
	}
	
	protected IEnumerator StartCameraTransition()
	{
		// Get global camera references
		smoothFollow = (SmoothFollow)mainCamera.GetComponent(typeof(SmoothFollow));
		rotater = (Rotater)smoothFollow.GetComponent(typeof(Rotater));
		
		// Update the smooth follow component to follow our target
		smoothFollow.target = CameraTarget;
		float elapsedTime = 0.0f;

		// Turn the camera around
		StartCoroutine("StartCameraRotation");
		while ((elapsedTime += Time.deltaTime) < PanDuration)
		{
			// Smooth out the transition	
			smoothFollow.height = Tweening.Tween(TweeningTypes.EaseOutQuadratic, elapsedTime, StartHeight, EndHeight - StartHeight, PanDuration);	
			smoothFollow.distance = Tweening.Tween(TweeningTypes.EaseOutQuadratic, elapsedTime, StartDistance, EndDistance - StartDistance, PanDuration);	
			// Wait for next loop
			yield return 0;
		}
	}
	
	protected IEnumerator StartCameraRotation()
	{
		// Update the rotater component to rotate the camera around as we pan in
		float elapsedTime = 0.0f;
		float speed = 0.0f;
		while ((elapsedTime += Time.deltaTime) < RotateDuration)
		{
			// Smooth out the rotation
			speed = Tweening.Tween(TweeningTypes.EaseInOutQuadratic, elapsedTime, StartRotationSpeed, EndRotationSpeed - StartRotationSpeed, RotateDuration);
			if (rotater != null)
			{
				rotater.VelocityX = rotater.VelocityY = speed;
			}
			// Wait for next loop
			yield return null;
		}
	}
	
	protected IEnumerator StartBallSequence()
	{	
		float elapsedTime = 0.0f;
		int addedBall = 0;
		
		while ((elapsedTime += Time.deltaTime) >= 0)
		{			
			if(elapsedTime >= BallStart && elapsedTime >= BallDelay)
			{
				if(addedBall == 0) {
					if(thirdPlace != null) {
						thirdPlace.MaskState = MaskStates.Sad;
						if(ThirdPlaceForceField != null) 
						{
							ThirdPlaceForceField.gameObject.active = true;
						}
						addedBall += 1;
						thirdPlace.Ball.Model.transform.position = new Vector3(thirdPlace.Ball.Model.transform.position.x, thirdPlace.Ball.Model.transform.position.y + BoostAmount, thirdPlace.Ball.Model.transform.position.z);
						elapsedTime = 0.0f;
					}
					else if(secondPlace != null) {
						secondPlace.MaskState = MaskStates.Hit;
						if(SecondPlaceForceField != null) 
						{
							SecondPlaceForceField.gameObject.active = true;
						}
						secondPlace.Ball.Model.transform.position = new Vector3(secondPlace.Ball.Model.transform.position.x, secondPlace.Ball.Model.transform.position.y + BoostAmount, secondPlace.Ball.Model.transform.position.z);
						addedBall += 2;
						elapsedTime = 0.0f;
					}
					else {
						firstPlace.MaskState = MaskStates.Happy;
						if(FirstPlaceForceField != null) 
						{
							FirstPlaceForceField.gameObject.active = true;
						}
						firstPlace.Ball.Model.transform.position = new Vector3(firstPlace.Ball.Model.transform.position.x, firstPlace.Ball.Model.transform.position.y + BoostAmount, firstPlace.Ball.Model.transform.position.z);
						elapsedTime = -1.0f;
					}
				}
				else if (addedBall == 1) {
					if(secondPlace != null) {
						secondPlace.MaskState = MaskStates.Hit;
						if(SecondPlaceForceField != null) 
						{
							SecondPlaceForceField.gameObject.active = true;
						}
						secondPlace.Ball.Model.transform.position = new Vector3(secondPlace.Ball.Model.transform.position.x, secondPlace.Ball.Model.transform.position.y + BoostAmount, secondPlace.Ball.Model.transform.position.z);
						addedBall += 1;
						elapsedTime = 0.0f;
					}
					else {
						firstPlace.MaskState = MaskStates.Happy;
						if(FirstPlaceForceField != null) 
						{
							FirstPlaceForceField.gameObject.active = true;
						}
						firstPlace.Ball.Model.transform.position = new Vector3(firstPlace.Ball.Model.transform.position.x, firstPlace.Ball.Model.transform.position.y + BoostAmount, firstPlace.Ball.Model.transform.position.z);
						elapsedTime = -1.0f;
					}
				}
				else if (addedBall == 2) {
					firstPlace.MaskState = MaskStates.Happy;
					if(FirstPlaceForceField != null) 
					{
						FirstPlaceForceField.gameObject.active = true;
					}
					firstPlace.Ball.Model.transform.position = new Vector3(firstPlace.Ball.Model.transform.position.x, firstPlace.Ball.Model.transform.position.y + BoostAmount, firstPlace.Ball.Model.transform.position.z);
					elapsedTime = -1.0f;
				}
			}
			yield return 0;
		}
	}
}
