/*
 * Wraps a spawned hammer that hangs on a motorised hinge until shot, then flies free. The
 * constructor and Reset both place the body at InitPos minus Anchor, add a hinge at Anchor so the
 * pivot sits on InitPos, and set State to Ready. Shoot removes the hinge, applies impulses and
 * restarts the timer, and Destroy removes the hinge before the object.
 */
using UnityEngine;

public class Hammer : Unit {
    public   HammerState State  { get; set; }
    public   Vector3  Anchor    { get; private set; }
    Vector3  InitPos; // Initial hammer position

    // ##############################
    // ##############################
    public Hammer(GameObject Pref, Vector3 Pos, GameObject Parn) {
        // Anchor is in the hammer's local space; for example, InitPos (2, 3, 5) spawns the
        // unrotated body at (2, 2.34, 0), which puts the hinge point at y 3 with z flattened to 0.
        Anchor = new Vector3(0f, 0.66f, 0f);
        InitPos = Pos;
        Vector3 spwp = InitPos - Anchor;
        GO = UnityEngine.Object.Instantiate(Pref,
            new Vector3(spwp.x, spwp.y, 0f), Quaternion.identity);
            GO.GetComponent<Rigidbody>().sleepThreshold = MAIN.HAMM_SLEEP_THOLD;
            AddHingeJoint();
            AttachToParent(Parn);
            State = HammerState.Ready;
    }

    // ##############################
    // ##############################
    public void Destroy() {
        DestroyHingeJoint();
        GameObject.Destroy(GO);
        GO = null;
    }

    // ##############################
    // ##############################
    public void Reset() {
        // Both velocities are zeroed before the hinge is re-added, so leftover flight motion does
        // not carry into the Ready state.
        GO.GetComponent<Rigidbody>().velocity = Vector3.zero;
        GO.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GO.GetComponent<Renderer>().material.color = Color.white;
        SetPosition(InitPos - Anchor);
        SetRotation(Quaternion.identity);
        AddHingeJoint();
        State = HammerState.Ready;
        ResetTimer();
    }

    // ##############################
    // ##############################
    public void SetInitPos(Vector3 pos) {
        InitPos = pos;
    }

    // ##############################
    // ##############################
    public bool AddHingeJoint() {
        // Returns false without adding a joint when the object or its Rigidbody is missing.
        if (GO == null || GO.GetComponent<Rigidbody>() == null) {
            return false;
        }
        HingeJoint joint = GO.AddComponent<HingeJoint>();
        joint.axis = Vector3.forward;
        joint.anchor = Anchor;
        joint.autoConfigureConnectedAnchor = true;
        joint.connectedAnchor = new Vector3(0, 0, 0);
        // JointMotor is a struct, so it is copied out, edited and assigned back; a target velocity
        // of 0 with this force makes the motor resist turning instead of letting the hammer swing
        // freely.
        JointMotor motor = joint.motor;
        motor.force = CTRL.MOTOR_FORCE;
        motor.targetVelocity = 0;
        motor.freeSpin = false;
        joint.motor = motor;
        joint.useMotor = true;
        return true;
    }

    // ##############################
    // ##############################
    public void DestroyHingeJoint() {
        if (GO.GetComponent<HingeJoint>() != null) {
            GameObject.Destroy(GO.GetComponent<HingeJoint>());
        }
    }

    // ##############################
    // ##############################
    public Vector3 GetVel() {
        return GO.GetComponent<Rigidbody>().velocity;
    }

    // ##############################
    // ##############################
    public Vector3 GetAngVel() {
        return GO.GetComponent<Rigidbody>().angularVelocity;
    }

    // ##############################
    // ##############################
    public void Shoot() {
        State = HammerState.Shooting;
        DestroyHingeJoint();
        Rigidbody rb = GO.GetComponent<Rigidbody>();
        // Zero velocities are replaced by small minimums, so a hammer shot at rest gets an impulse
        // of (0, 0.1, 0) and a torque of 0.1 times -0.1, that is -0.01 about z.
        Vector3 minvlc = rb.velocity != Vector3.zero ?
            rb.velocity : new Vector3(0f, MAIN.MIN_VLC, 0f);
        Vector3 minang = rb.angularVelocity != Vector3.zero ?
            rb.angularVelocity : new Vector3(0f, 0f, MAIN.MIN_ANGVLC);
        rb.AddForce(new Vector3(minvlc.x, minvlc.y, 0f), ForceMode.Impulse);
        rb.AddTorque(new Vector3(0f, 0f, minang.z * CTRL.SHOOT_TORQUE), ForceMode.Impulse);
 
        UnitTimer.Reset();
    }

    // ##############################
    // ##############################
    public bool IsSleeping() {
        return GO.GetComponent<Rigidbody>().IsSleeping();
    }
}
