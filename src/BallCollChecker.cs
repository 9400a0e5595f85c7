/*
 * Reports each ball collision to GameManager with the ball's momentum magnitude, velocity times
 * mass.
 */
using UnityEngine;

public class BallCollChecker : MonoBehaviour {
    void OnCollisionEnter(Collision col) {
        Rigidbody rbody = gameObject.GetComponent<Rigidbody>();
        float vlc = (rbody.velocity * rbody.mass).magnitude;
        Singleton<GameManager>.I.ProcessBallCollision(col, vlc);
    }
}
