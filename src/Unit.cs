/*
 * Base for game pieces that hold one GameObject in GO and a Timer started at construction. The
 * accessors read and write GO's world position, rotation and local scale, so GO must be assigned
 * before any of them is called.
 */
using UnityEngine;

// ####################################################################
// ####################################################################
public class Unit {
    public   GameObject GO          { get; protected set; }
    /// <summary>
    /// Subclasses share this timer and reset it directly through UnitTimer.
    /// </summary>
    protected Timer     UnitTimer;

    // ##############################
    // ##############################
    public Unit() {
        UnitTimer = new Timer();
    }

    // ##############################
    // ##############################
    public Vector3 GetPosition() {
        return GO.transform.position;
    }

    // ##############################
    // ##############################
    public void SetPosition(Vector3 pos) {
        GO.transform.position = pos;
    }

    // ##############################
    // ##############################
    public Quaternion GetRotation() {
        return GO.transform.rotation;
    }

    // ##############################
    // ##############################
    public void SetRotation(Quaternion rot) {
        GO.transform.rotation = rot;
    }

    // ##############################
    // ##############################
    public Vector3 GetScale() {
        return GO.transform.localScale;
    }

    // ##############################
    // ##############################
    public void SetScale(Vector3 scl) {
        GO.transform.localScale = scl;
    }

    // ##############################
    // ##############################
    public void AttachToParent(GameObject ParentGO) {
        // A null or destroyed ParentGO leaves the object unparented instead of throwing.
        if (ParentGO) {
            GO.transform.parent = ParentGO.transform;
        }
    }

    // ##############################
    // ##############################
    public void ResetTimer() {
        // Subclasses restart the timer at state changes, so GetTimerValue reports the seconds
        // since the latest one.
        UnitTimer.Reset();
    }

    // ##############################
    // ##############################
    public float GetTimerValue() {
        return UnitTimer.GetSeconds();
    }
}
