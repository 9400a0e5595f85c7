/*
 * Wraps one target object of a given kind, which may be marked foul by tinting its first material
 * red and its second dark. Smash swaps the object for a debris prefab instance that copies its
 * pose, scale, parent and foul tint. It then sets Broken and restarts the timer, so GetDestrTime
 * gives the seconds since breaking. GO points to the debris afterwards, and later calls act on it.
 */
using UnityEngine;

// ####################################################################
// ####################################################################
public class Target : Unit {
    public   TargetKind Kind      { get; private set; }
    public   bool       Foul      { get; private set; }
    public   bool       Broken    { get; private set; }

    // ##############################
    // ##############################
    public Target(GameObject Prfb, Vector3 InitPos, Quaternion InitOrient,
        int Knd, bool IsFoul, GameObject Parent) {
        GO = GameObject.Instantiate(Prfb, InitPos, InitOrient);
        // Knd is cast straight to TargetKind following the enum order, so 0 is Jar and 6 is Plate.
        Kind = (TargetKind)Knd;
        // This threshold is lower than those of the hammer and the ball, so a target must move
        // more slowly than they do before it sleeps.
        GO.GetComponent<Rigidbody>().sleepThreshold = MAIN.TARG_SLEEP_THOLD;
        Foul = IsFoul;
        if (Foul) {
            // Colourize plane that tells if this is foul
            GO.GetComponent<Renderer>().materials[0].color =
                new Color(1f, 0f, 0f, 0.75f);
            GO.GetComponent<Renderer>().materials[1].color =
                new Color(0.137f, 0.117f, 0.176f, 0.196f);
        }
        Broken = false;
        GO.transform.parent = Parent.transform;
    }

    // ##############################
    // ##############################
    public void Smash(GameObject debrPref) {
        GameObject brokEl = GameObject.Instantiate(debrPref,
            GO.transform.position, GO.transform.rotation);
            if (Foul) {
                // Every direct child of the debris gets the same two-material tint, so each child
                // needs at least two materials.
                for (int i = 0; i < brokEl.transform.childCount; i++) {
                    // Colourize plane that tells if parent target was foul
                    brokEl.transform.GetChild(i).GetComponent<Renderer>().materials[0].color =
                        new Color(1f, 0f, 0f, 0.75f);
                    brokEl.transform.GetChild(i).GetComponent<Renderer>().materials[1].color =
                        new Color(0.137f, 0.117f, 0.176f, 0.196f);
                }
            }
            brokEl.transform.localScale = GO.transform.localScale;
            brokEl.name = GO.name + "_Broken";
            brokEl.transform.parent = GO.transform.parent;
            // The intact object is destroyed and replaced in GO, so IsSleeping and the velocity
            // getters then read components of the debris object.
            GameObject.Destroy(GO);
            UnitTimer.Reset();
            Broken = true;
            GO = brokEl;
    }

    // ##############################
    // ##############################
    public void Destroy() {
        GameObject.Destroy(GO);
        GO = null;
    }

    // ##############################
    // ##############################
    public bool IsBroken() {
        return Broken;
    }

    // ##############################
    // ##############################
    public bool IsSleeping() {
        return GO.GetComponent<Rigidbody>().IsSleeping();
    }

    // ##############################
    // ##############################
    public float GetDestrTime() {
        return UnitTimer.GetSeconds();
    }

    // ##############################
    // ##############################
    public Vector3 GetVelocity() {
        return GO.GetComponent<Rigidbody>().velocity;
    }

    // ##############################
    // ##############################
    public Vector3 GetAngularVelocity() {
        return GO.GetComponent<Rigidbody>().angularVelocity;
    }
}
