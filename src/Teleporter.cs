/*
 * Moves a player's golf ball from a start trigger to an end point. Start subscribes HandleTrigger
 * to the TeleportEvents found under StartPoint. When something enters, the handler finds the
 * player who owns the ball and checks the gem unlock. It then stops and hides the ball, plays the
 * start effects and starts DoTeleport. After TeleportDelay seconds, that coroutine shows the ball
 * again, plays the exit effects, places the ball at EndPoint plus EndOffset and launches it along
 * EndPoint's forward axis.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Teleporter : MonoBehaviour
{
    public GameObject StartPoint;
    public GameObject EndPoint;
    public Vector3 EndOffset = new Vector3(0f, 0f, 0f);
    public bool UseOriginalSpeed = true;
    public float AlternateExitSpeed = 0f;
    public float TeleportDelay = 0f;
    /// <summary>
    /// This field holds only the latest entry's speed; DoTeleport gets its own copy as a parameter,
    /// so overlapping teleports each keep their own speed.
    /// </summary>
    protected float EnterSpeed;
    public AudioSource StartSound = null;
    public AudioSource ExitSound = null;
    public ParticleEmitter StartEmitter = null;
    public ParticleEmitter ExitEmitter = null;
    public int UnlockValue = 0;

    void Start()
    {
        TeleportEvents startEvents = (TeleportEvents)StartPoint.GetComponentInChildren(typeof(TeleportEvents));
        startEvents.OnTeleportTriggerEnter += HandleTrigger;
    }

    protected void HandleTrigger(GameObject sender, Collider collider)
    {
        GameObject contactObject = collider.gameObject;
        // The speed is read before the ball is stopped, since DoTeleport reuses it when
        // UseOriginalSpeed is set.
        EnterSpeed = contactObject.transform.rigidbody.velocity.magnitude;

        GolfBall golfBall = null;
        TikiPlayer player = null;

        // Find the Golf Ball
        foreach (TikiPlayer currPlayer in GameManager.Instance.CurrentSession.Players)
        {
            if (currPlayer.Ball.Model == contactObject)
            {
                player = currPlayer;
                golfBall = currPlayer.Ball;
                break;
            }
        }

        // Objects that are not any player's ball are ignored. An UnlockValue of 0 lets every ball
        // through; otherwise, for example, UnlockValue 5 turns away a player with 4 total gems,
        // and that ball keeps moving untouched.
        if (golfBall != null)
        {
            // Check to see if the player has enough Gems to get through the telepoter.
            if (UnlockValue != 0 && player.TotalGems < UnlockValue)
            {
                // The player does NOT have enough gems, Skip.
                return;
            }

            contactObject.transform.rigidbody.velocity = new Vector3(0f, 0f, 0f);
            golfBall.State = GolfBallStates.HiddenNoMask;

            if (StartSound != null)
            {
                StartSound.Play();
            }

            if (StartEmitter != null)
            {
                StartEmitter.Emit();
            }

            StartCoroutine(DoTeleport(golfBall, EnterSpeed));
        }
    }

    protected IEnumerator DoTeleport(GolfBall golfBall, float enterSpeed)
    {
        float delayTime = 0f;

        // The wait counts Time.deltaTime once per physics step; a TeleportDelay of 0 skips the
        // wait entirely.
        while (delayTime < TeleportDelay)
        {
            delayTime += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        golfBall.State = GolfBallStates.Normal;

        if (ExitSound != null)
        {
            ExitSound.Play();
        }

        if (ExitEmitter != null)
        {
            ExitEmitter.Emit();
        }

        GameObject contactObject = golfBall.Model;
        // EndOffset is added in world axes and is not rotated with EndPoint.
        contactObject.transform.position = new Vector3(
                EndPoint.transform.position.x + EndOffset.x,
                EndPoint.transform.position.y + EndOffset.y,
                EndPoint.transform.position.z + EndOffset.z);
        float exitSpeed = UseOriginalSpeed == true ? enterSpeed : AlternateExitSpeed;
        // TransformDirection keeps the length, so an entry speed of 8 with UseOriginalSpeed gives
        // a velocity of 8 along EndPoint's forward axis.
        contactObject.transform.rigidbody.velocity = EndPoint.transform.TransformDirection(Vector3.forward * exitSpeed);
    }
}
