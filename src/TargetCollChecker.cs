/*
 * Passes its own object and each collision to GameManager's target handler.
 */
using UnityEngine;

public class TargetCollChecker : MonoBehaviour {
    void OnCollisionEnter(Collision col) {
        Singleton<GameManager>.I.ProcessTargetCollision(gameObject, col);
    }
}
