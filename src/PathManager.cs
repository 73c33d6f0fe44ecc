using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes a target object move through a list of waypoints.
/// Notifies subscribers when the path is completed, in case behaviors are required after path completion.
/// </summary>
public class PathManager : MonoBehaviour 
{
    protected int pathIndex;
    protected bool isPingPonging;
    protected ArrayList wayPointList;
    protected ArrayList lookAtList;

    public Transform Target;
    public Vector3 LookAt;
    public bool PingPong;
    public bool Loop;

    public event PathFinishedEventHandler OnPathFinished;

    public bool IsPingPonging
    {
        get { return isPingPonging; }
    }

    #region MonoBehaviour methods

    void Awake()
    {
        wayPointList = new ArrayList();
        lookAtList = new ArrayList();
    }

    #endregion

    #region API methods

    public void AddWayPoint(WayPoint wayPoint)
    {
        wayPointList.Add(wayPoint);
    }

    public void RemoveWayPoint(WayPoint wayPoint)
    {
        if (wayPointList.Contains(wayPoint))
        {
            wayPointList.Remove(wayPoint);
        }
    }

    public void ClearWayPoints()
    {
        wayPointList.Clear();
    }

    public void AddLookAtPoint(WayPoint wayPoint)
    {
        lookAtList.Add(wayPoint);
    }

    public void RemoveLookAtPoint(WayPoint wayPoint)
    {
        if (lookAtList.Contains(wayPoint))
        {
            lookAtList.Remove(wayPoint);
        }
    }

    public void ClearLookAtPoints()
    {
        lookAtList.Clear();
    }

    public void Play()
    {
        StartCoroutine("FollowPath");
    }

    public void Stop()
    {
        StopCoroutine("FollowPath");
    }

    #endregion

    #region Animations

    protected IEnumerator FollowPath()
    {
        // don't worry about reversing, we'll check the size of the wayPointList.
        isPingPonging = false;
        int index = 0;
        // the first leg starts where the target is
        WayPoint lastPoint = new WayPoint(Target.position, 0);
        while (true)
        {
            bool cycleFinished = false;
            bool reversePath = false;

            // Move
            foreach (WayPoint wp in wayPointList)
            {
                // a waypoint's time is its time on the path, so a leg lasts the difference either way
                float time = 0;
                float legTime = Mathf.Abs(wp.Time - lastPoint.Time);

                // calculate end position
                Vector3 endPosition = wp.Position;

                Vector3 resultPosition = this.Target.position;

                // lerp until we reach the target position
                while (time <= legTime)
                {
                    time += Time.deltaTime;

                    // Account For Easing
                    float travelTimeFraction = time / legTime;

                    // Ease In / Out of current point
                    resultPosition = EasingFunction.Ease(wp.EaseIn, wp.EaseOut, lastPoint.Position, endPosition,
                                                         travelTimeFraction);

                    // should we reverse the path?
                    reversePath = PingPong && (time > legTime && wp.Equals(wayPointList[wayPointList.Count - 1]));
                    cycleFinished = Loop && (time > legTime && wp.Equals(wayPointList[wayPointList.Count - 1]));

                    this.Target.position = resultPosition;
                    this.Target.LookAt(LookAt);
                    yield return new WaitForFixedUpdate();
                }

                lastPoint = wp;
                index++;
            }

            if (OnPathFinished != null)
            {
                OnPathFinished(this);
            }

            // see what we need to do at the end of the path
            if (reversePath)
            {
                // take the waypoints and playback in reverse
                wayPointList.Reverse();
                isPingPonging = true;
                index = wayPointList.Count - 1;
            }
            else if (cycleFinished)
            {
                index = 0;
                lastPoint = new WayPoint(Target.position, 0);
            }
            else
            {
                yield break;
            }
        }
    }

    #endregion
}

public struct WayPoint
{
    public Vector3 Position;
    public float Time;
    public EasingModes EaseIn;
    public EasingModes EaseOut;

    public WayPoint(Vector3 position, float time) : this(position, time, EasingModes.None, EasingModes.None)
    {
    }

    public WayPoint(Vector3 position, float time, EasingModes easeIn, EasingModes easeOut)
    {
        Position = position;
        Time = time;
        EaseIn = easeIn;
        EaseOut = easeOut;
    }   
}
