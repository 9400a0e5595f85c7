/*
 * Forwards every collision of its object to GameManager's hammer collision handler.
 */
using UnityEngine;

public class HammerCollChecker : MonoBehaviour {

    // ##############################
    // ##############################
    void OnCollisionEnter(Collision col) {
        Singleton<GameManager>.I.ProcessHammerCollision(col);
    }

}
