// ################################################################
// ################################################################
public static class COLL {
    /// <summary>
    /// Collision thresholds; each subsystem compares its own impact measure against them.
    /// </summary>
    public const float HAMMER_BREAK         = 0.45f; // Breaking velocity for hammer on target collsion
    public const float WALL_BREAK           = 0.5f;  // Breaking velocity for target on wall
    public const float TARGET_BREAK         = 0.55f; // Breaking velocity for target on target
    public const float PUSH_DEBRIS_FORCE    = 0.25f; // Debris push up force
    public const float HAMMER_DEBRIS_PUSH_COEF = 0.1f; // Coefficient for debris push versus hammer velocity
    public const float TARG_DEBRIS_PUSH_COEF   = 0.12f; // Coefficient for debris push versus target velocity
    /// <summary>
    /// Debris splash covers 45 degrees either side, 90 in total.
    /// </summary>
    public const float SPLASH_HALF_ANG      = 45f;   // Half angle for splash range
}

// ################################################################
// ################################################################
public static class CTRL {
    public const float KBD_SPEED        = 4f;     // Keyboard hammer velocity
    public const float MOTOR_FORCE      = 250f;   // Hammer hinge motor force
    public const float MAX_ANGLE_SPEED  = 1200f;  // Maximum angle velocity for rotating
    /// <summary>
    /// Negative factor flips the release spin direction in Hammer.Shoot.
    /// </summary>
    public const float SHOOT_TORQUE     = -0.1f;
}

// ################################################################
// ################################################################
public static class EDITOR {
    public const float ROT_STEP = 2f;     // Rotation step for selected item
    public const float SCL_STEP = 0.033f; // Scale step for selected item
}

// ################################################################
// ################################################################
public enum GameState {     // Recent game FSM state
    MenuState, PlayState, PauseState
};

// ################################################################
// ################################################################
public static class GAME {
    /// <summary>
    /// Campaign length; level indices are expected to stay below this.
    /// </summary>
    public const int  LEVELS_COUNT       = 48;  // Number of levels in a campaign
    // Log to debug
    public const bool LOG2DBG            = false;

    public const  float APP_VER = 1.2f;  // Current release version
    public const  int   APP_BUILD = 193; // Current release build
    public const bool DEVMODE     = false; // Use development mode
}

// ################################################################
// ################################################################
public enum GUIPanel {      // Active GUI panel
    MenuPanel, MapPanel,
    PlayPanel, TutorPanel,
    PausePanel, LosePanel,
    EditorPanel
};

// ################################################################
// ################################################################
public enum HammerState {
    None, Ready, Rotating, Shooting, Stopped
};

// ################################################################
// ################################################################
public static class MAIN {
    /// <summary>
    /// State checks run about three times per second.
    /// </summary>
    public const float CHECKTIME            = 0.32f;   // Timer delta for state checking
    public const float HAMM_NOCHKTIME       = 1f;      // No state check timer for hammer
    public const float HAMM_SLEEP_THOLD     = 0.021f;  // Sleep threshold for hammer
    public const float TARG_SLEEP_THOLD     = 0.011f;  // Sleep threshold for target
    public const float BALL_SLEEP_THOLD     = 0.031f;  // Sleep threshold for ball
    /// <summary>
    /// Objects that fall below this Y level are removed.
    /// </summary>
    public const float OUT_ZONE             = 12f;     // Y-level below that object is destroying
    public const float HAMM_FADE_TIME       = 0.6f;    // Delay before hammer disappears (sec)
    public const float DEBR_FADE_TIME       = 3f;      // Delay before debris blocks disappears (sec)
    /// <summary>
    /// Fallback impulse and spin used when the hammer is released at rest.
    /// </summary>
    public const float MIN_VLC              = 0.1f;    // Minimum hammer velocity
    public const float MIN_ANGVLC           = 0.1f;    // Minimum hammer angle velocity
    public const float SHOOTBAR_RESET_TIME  = 0.25f;   // Time before shootbar being reset after
                                                 // recording a target to stand
    public const float ROTR_SND_STEP        = 50f;     // Angle step for rotator sound playing
    public const float ROTR_RETURN_SPEED    = 3f;      // Return speed for rotator to zero angle
    public const int   SFX_PER_TARGET       = 2;       // Sound effects per broken target
}

// ################################################################
// ################################################################
public enum Sfx {            // Sound effects ID
    /// <summary>
    /// Order matters if IDs are stored or used as indices elsewhere.
    /// </summary>
    Click, Win, Rotator, BrickStone, BrickWood, BrickMetal, Contact, Glass1
};

// ################################################################
// ################################################################
public enum TargetKind {
    /// <summary>
    /// Target constructor casts an int to this enum, so reordering changes which kind a stored
    /// number means.
    /// </summary>
    Jar, Vase, Bottle, Wineglass, Cup, Glass, Plate
};
