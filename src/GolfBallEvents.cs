/*
 * Re-raises the ball's Unity collision callbacks (enter, stay and exit) as public events, passing
 * this game object and the collision, so other code can react without its own component on the
 * ball.
 */
using UnityEngine;

public class GolfBallEvents : MonoBehaviour {

    public event CollisionEventHandler OnBallCollisionStay;
    public event CollisionEventHandler OnBallCollisionEnter;
    public event CollisionEventHandler OnBallCollisionExit;
	
    void OnCollisionStay(Collision collision) 
    {
        if(OnBallCollisionStay!=null) {
            OnBallCollisionStay(transform.gameObject,collision);
        }
    }

    void OnCollisionExit(Collision collision) 
    {
        if(OnBallCollisionExit!=null) {
            OnBallCollisionExit(transform.gameObject,collision);
        }
    }

    void OnCollisionEnter(Collision collision) 
    {
        if(OnBallCollisionEnter!=null) {
            OnBallCollisionEnter(transform.gameObject,collision);
        }
    }
}
