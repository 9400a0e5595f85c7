/*
 * Wraps a spawned rotator placed at z 1 and plays the rotator sound whenever its z angle moves
 * more than ROTR_SND_STEP degrees from the angle that last triggered a sound, starting from 0.
 */
using UnityEngine;

// ####################################################################
// ####################################################################
public class Rotator : Unit {
    // Prev rotation angle value for rotator sound
    protected float PrevAngle;

    // ##############################
    // ##############################
    public Rotator(GameObject Pref, Vector3 InitPos, GameObject Parn) {
        GO = GameObject.Instantiate (Pref,
            new Vector3(InitPos.x, InitPos.y, 1f), Quaternion.identity);
            AttachToParent(Parn);
    }

    // ##############################
    // ##############################
    public void Destroy() {
        GameObject.Destroy(GO);
        GO = null;
    }

    // ##############################
    // ##############################
    public void UpdateRotation(Quaternion rot) {
        SetRotation(rot);
        float newAngle = GetRotation().eulerAngles.z;
        // Unwraps across the 0/360 seam; for example, PrevAngle 350 with a new angle of 10 shifts
        // PrevAngle to -10, a 20 degree change rather than 340.
        if (Mathf.Abs(newAngle - PrevAngle) > 180f) {
            PrevAngle = PrevAngle > newAngle ?
                PrevAngle - 360f : PrevAngle + 360f;
        }
        if (Mathf.Abs(newAngle - PrevAngle) > MAIN.ROTR_SND_STEP) {
            Singleton<SfxManager>.I.PlaySfx(Sfx.Rotator, 1.0f);
            PrevAngle = newAngle;
        }
    }
}
