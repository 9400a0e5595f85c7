using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Microsoft.Win32;
using System;

/// <summary>
/// Central game controller for a level: it builds and tears down the scene, reads player input,
/// tracks hammers, targets and fouls, and decides whether a level is won or lost. Game time stays
/// frozen (timeScale 0) except while in PlayState.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    // General Settings
    [HideInInspector]
    public bool EDITOR_MODE;
    [HideInInspector]
    public int HAMMERS; // N of hammers
    [HideInInspector]
    public int TARGETS; // N of targets smashed by the current hammer
    [HideInInspector]
    public int GOAL; // N of targets for level completion
    [HideInInspector]
    public int FOULS; // N of foul targets smashed by the current hammer
    /// <summary>
    /// Levels run from 1 to 48. Reaching level 48 counts as finishing the game, so progress saving
    /// and the map screen are skipped there.
    /// </summary>
    private int Level; // Current level
    private GameState State; // Current game state
    private GameState PrevState; // Previous game state
    /// <summary>
    /// Zero means campaign mode. Any other value is the level number being replayed from the map,
    /// and that replay never advances the saved profile.
    /// </summary>
    private int mSingleLevel; // Level to play in single mode
    private bool mLevelLose; // If player lose the level
    private int mLevelDonePhase; // Completed level animation (stage no) - 1: target detroyed, 2: special animation
    public GameObject LEVEL_PARENT; // Parent of all level objects
    public GameObject TARGET_PARENT; // Parents of all level targets
    // Prefabs
    public GameObject RotatorPrefab;
    public GameObject HammerPrefab;
    public GameObject BrickPrefab;
    public GameObject BallPrefab;
    [HideInInspector]
    public bool LevelLoaded; // If level data are loaded
    [SerializeField]
    public List<GameObject> TargetPrefabList; // List of target prefabs
    [SerializeField]
    public List<GameObject> DebrisPrefabList; // List of debris prefabs
    [HideInInspector]
    public Rotator ROTATOR; // Rotator
    [HideInInspector]
    public Hammer HAMMER; // Hammer
    [HideInInspector]
    public int BrickVal; // Value of selected brick texture
    [HideInInspector]
    public int BkgVal; // Value of selected background
    [SerializeField]
    public List<Texture> BrickTextureList; // List of brick textures
    [SerializeField]
    public List<Sprite> BkgSpriteList; // List of background sprites
    private Timer LevelTimer; // Level status 
    private Timer ShootbarTimer; // Time to restore shootbar value
    private float ShootbarCurrValue; // Current value of shootbar
    /// <summary>
    /// Derived from the shootbar value v as (v - 0.5) / 0.5. For example, v = 0.75 gives 0.5 and v
    /// = 0 gives -1. The hinge motor speed is 1200 times this value.
    /// </summary>
    private float ForceCoeff; // Force of hummer from -1.0 to 1.0
    /// <summary>
    /// Holds +1 or -1. It follows the sign of ForceCoeff and tells ResetRotator which way to spin
    /// the rotator back to zero.
    /// </summary>
    private int RotDir = 1; // Rotation direction
    /// <summary>
    /// Set once a hammer has been used up, either faded out or fallen off the board. CheckLevel
    /// only respawns the hammer after everything else on the board has settled.
    /// </summary>
    private bool NeedHammerReset; // If need to reset hammer
    private DataManager.LevelData LEVDATA; // Current level datas
    public GameObject BKG;
    [HideInInspector]
    public List<GameObject> BRICK_LIST = new List<GameObject>(); // List of bricks
    [HideInInspector]
    public List<GameObject> BALL_LIST = new List<GameObject>(); // List of balls
    [HideInInspector]
    public List<Target> TARGET_LIST = new List<Target>(); // List of targets


    // Get the version of application
    private float GetAppVersion() { return GAME.APP_VER; }
    // Get the build of application
    private float GetAppBuild() { return GAME.APP_BUILD; }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake() { Time.timeScale = 0.0f; }

    
    /// <summary>
    /// Start is called just before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        Level = 1; HAMMERS = 0; GOAL = 0; TARGETS = 0; FOULS = 0; mSingleLevel = 0;
        ForceCoeff = 0.0f; ShootbarCurrValue = 0.5f;
        State = GameState.MenuState; // Start in menu state
        ShootbarTimer = new Timer(); LevelTimer = new Timer();
    }


    /// <summary>
    /// Update is called every frame in the middle of the frame update.
    /// </summary>
    void Update() {
        // Editor mode stops all gameplay checks and input, so objects can be placed without the
        // level being judged.
        if ((GetState() == GameState.PlayState) && !EDITOR_MODE) { // If the game is in play state
            ProcessHammer();
            if (!IsLevelDone() && !IsLevelLose()) CheckLevel();
            if ((HAMMER.State == HammerState.Ready) || (HAMMER.State == HammerState.Rotating)) {
                // The arrow keys move the shootbar by a quarter of its range per second. Sweeping
                // the whole bar from 0 to 1 therefore takes 4 seconds.
                if (Input.GetKey(KeyCode.LeftArrow)) Singleton<GUIManager>.I.SHOOTBAR.value -= Time.deltaTime / CTRL.KBD_SPEED;
                else if (Input.GetKey(KeyCode.RightArrow)) Singleton<GUIManager>.I.SHOOTBAR.value += Time.deltaTime / CTRL.KBD_SPEED;
                if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Space)) ShootTheHammer();
            }
        }
    } // Update


    /// <summary>
    /// Set game state
    /// </summary>
    /// <param name="NewState">New game state</param>
    public void SetState(GameState NewState) {
        Singleton<LogManager>.I.Write("Changing state: " + State.ToString() + " -> " + NewState.ToString());
        // The timescale is only touched on a real state change. Leaving PlayState freezes physics.
        // Entering PlayState resumes it only while the level is still undecided, so the board
        // stays frozen behind the win or lose panels.
        if (NewState != State) { // If real change state: First disable old state and then enable the new state
            if (State == GameState.PlayState) Time.timeScale = 0.0f; // Stop the game time
            else if ((NewState == GameState.PlayState) && !IsLevelDone() && !IsLevelLose()) Time.timeScale = 1.0f; // Start the game time
            PrevState = State; State = NewState;
        }
        Singleton<LogManager>.I.Write("Current state: " + State.ToString());
    } // SetState
    public GameState GetState() { return State; } // GetState
    public void SetPrevState() { SetState(PrevState); } // SetPrevState
    public GameState GetPrevState() { return PrevState; } // GetPrevState

    /// <summary>
    /// Set actual level
    /// </summary>
    /// <param name="Lvl">Level</param>
    public void SetLevel(int Lvl) { Level = Lvl; }
    public int GetLevel() { return Level; } // GetLevel

    /// <summary>
    /// Check if it's single mode
    /// </summary>
    public bool IsSingleMode() { return mSingleLevel > 0; } // IsSingleMode
    public int GetSingleLevel() { return mSingleLevel; } // GetSingleLevel
    public void SetSingleLevel(int Lvl) { mSingleLevel = Lvl; } // SetSingleLevel


    /// <summary>
    /// Set level done phase. 1 - target detroyed, 2 - special animation
    /// </summary>
    /// <param name="Phs">Phase no</param>
    public void SetLevelDonePhase(int Phs) { Singleton<SfxManager>.I.PlaySfx(Sfx.Win); mLevelDonePhase = Phs; }
    public int GetLevelDonePhase() { return mLevelDonePhase; } // GetLevelDonePhase
    public bool IsLevelDone() { return mLevelDonePhase > 0; } // IsLevelDone

    /// <summary>
    /// Set level lose. Player run out of hammers
    /// </summary>
    /// <param name="IsLevelLose">If level lose</param>
    public void SetLevelLose(bool IsLevelLose) {
        mLevelLose = IsLevelLose;
        if (IsLevelLose) { Singleton<SfxManager>.I.PlaySfx(Sfx.Click); Singleton<GUIManager>.I.ShowLosePanel(); }
    } // SetLevelLose
    public bool IsLevelLose() { return mLevelLose; } // IsLevelLose


    /// <summary>
    /// Check hammer
    /// </summary>
    /// <returns>True if hammer stop</returns>
    public bool CheckHammer() {
        bool Result = true;
        if (HAMMER.State == HammerState.Shooting) { // If shot in progress
            Result = false;
            // The first second after a shot is ignored. Otherwise the hammer could still count as
            // sleeping at the moment of launch and be faded out straight away.
            if (HAMMER.GetTimerValue() > MAIN.HAMM_NOCHKTIME) { // Wait at least 1 sec
                if (HAMMER.IsSleeping()) { // If hammer stop
                    HAMMER.State = HammerState.Stopped;
                    StartCoroutine(FadeHammer());
                }
                else if (HAMMER.GetPosition().magnitude > MAIN.OUT_ZONE) { // If hammer fall out of the board
                    HAMMERS--;
                    HAMMER.State = HammerState.Stopped; NeedHammerReset = true;
                }
            }
        } else if ((HAMMER.State == HammerState.Stopped) && !NeedHammerReset) Result = false;
        return Result;
    } // CheckHammer
    /// <summary>
    /// Check targets
    /// </summary>
    /// <returns>True if all targets are stop</returns>
    public bool CheckTargets() {
        bool Result = true;
        foreach (Target Trg in TARGET_LIST) { // Process all targets
            // A target that leaves the board counts as smashed, exactly like one broken by impact,
            // so it still adds to TARGETS or FOULS.
            if (!Trg.IsBroken() && !Trg.IsSleeping()) { // If target is not broken yet
                if (Trg.GetPosition().magnitude > MAIN.OUT_ZONE) { // If target fall out of the board
                    // The debris prefab is chosen by target kind, so DebrisPrefabList must have an
                    // entry for every kind index.
                    Trg.Smash(DebrisPrefabList[(int)Trg.Kind]);
                    StartCoroutine(ProcessSmashedTarget(Trg));
                    Singleton<SfxManager>.I.PlayGlassSfx((int)Trg.Kind, 0.25f);
                    if (Trg.Foul) FOULS++; else TARGETS++;
                } else Result = false;
            }
        }
        return Result;
    } // CheckTargets
    /// <summary>
    /// Check balls
    /// </summary>
    /// <returns>True if all balls are stop</returns>
    public bool CheckBalls() {
        bool Result = true;
        foreach (GameObject Ball in BALL_LIST) {
            // Balls more than 12 units from the origin have fallen off the board. They are ignored
            // so that a falling ball cannot block the level check forever.
            if ((Ball.transform.position.magnitude < MAIN.OUT_ZONE) && !Ball.GetComponent<Rigidbody>().IsSleeping()) {
                Result = false; break;
            }
        }
        return Result;
    } // CheckBalls
    /// <summary>
    /// Check level status
    /// </summary>
    public bool CheckLevel() {
        // The board is checked about three times a second rather than every frame. LevelTimer is
        // reset only when a check actually runs.
        if (LevelTimer.GetSeconds() > MAIN.CHECKTIME) {
            // All three checks are evaluated up front instead of being short-circuited.
            // CheckTargets has side effects (it smashes out-of-bounds targets), so it must run
            // every time.
            bool HammerStopped = CheckHammer();
            bool TargetsStopped = CheckTargets();
            bool BallsStopped = CheckBalls();
            // Check level is completed or level is lose
            if (HammerStopped && TargetsStopped && BallsStopped) {
                // A win needs every non-foul target broken (GOAL) with no foul target hit. The
                // check runs only once everything has stopped, so a foul can still land during the
                // final settle.
                if (!IsLevelDone() && (TARGETS >= GOAL) && (FOULS <= 0)) { // Level complete when enought targets is broken
                    if (!IsSingleMode()) {
                        // Campaign progress unlocks the next level. At the final level it sets the
                        // Done flag instead.
                        if (GetLevel() < GAME.LEVELS_COUNT) Singleton<DataManager>.I.PROFILE.Level = GetLevel() + 1;
                        else if (!Singleton<DataManager>.I.PROFILE.Done) Singleton<DataManager>.I.PROFILE.Done = true;
                        Singleton<DataManager>.I.SaveProfile(); // Save player profile
                    }
                    SetLevelDonePhase(1);
                    Singleton<LogManager>.I.Write("Level " + GetLevel() + " successfully completed");
                    Debug.Log("YOU WON!");
                    if (GetLevel() < GAME.LEVELS_COUNT) {
                        SetState(GameState.PauseState);
                        Singleton<GUIManager>.I.ShowMap(false);
                    } else { // End of game - Completed game
                        // Free level
                        DestroyScene();
                        // Back to the menu
                        Singleton<GUIManager>.I.HidePanel(GUIPanel.PlayPanel);
                        Singleton<GUIManager>.I.ShowPanel(GUIPanel.MenuPanel);
                        SetState(GameState.MenuState);
                    }
                    return true;
                }
                else if (!IsLevelLose()) {
                    // A single foul loses the level at once, even when hammers are left.
                    if ((HAMMERS < 1) || (FOULS > 0)) { // Level lose when no hammers left
                        Singleton<LogManager>.I.Write("Player failed to complete level " + GetLevel());
                        Debug.Log("YOU LOSE!");
                        SetLevelLose(true);
                        SetState(GameState.PauseState);
                        return true;
                    }
                }
            }
            // Reset the hammer when hammer, targets and balls are stopped
            if (HammerStopped && (LEVDATA.IgnoreTargMove || TargetsStopped) && (LEVDATA.IgnoreBallMove || BallsStopped)) {
                if (NeedHammerReset && HAMMER.State == HammerState.Stopped) {
                    NeedHammerReset = false;
                    ResetHammer();
                }
            }
            LevelTimer.Reset();
        }
        return false;
    } // CheckLevel

    /// <summary>
    /// Create all necessary objects for level scene
    /// </summary>
    public void CreateScene(int lvl) {
        Singleton<LogManager>.I.Write("Creating scene of level " + lvl + "...");
        Debug.Log("Level " + lvl);
        Level = lvl;
        // Playing the profile's current level counts as campaign. Any other level becomes single
        // mode, which does not save progress.
        if (Level == Singleton<DataManager>.I.PROFILE.Level) SetSingleLevel(0);
        else SetSingleLevel(Level);
        LEVDATA = Singleton<DataManager>.I.LoadLevel(Level); // Load level datas
        HAMMERS = LEVDATA.Hammers; GOAL = 0;
        // GOAL counts only non-foul targets. Foul targets must never be hit.
        foreach (DataManager.TargetData trgd in LEVDATA.TargetList)
            if (!trgd.Foul) GOAL++;
        TARGETS = 0; FOULS = 0; NeedHammerReset = false;
        mLevelLose = false; mLevelDonePhase = 0;
        ForceCoeff = 0.0f; ShootbarCurrValue = 0.5f; Singleton<GUIManager>.I.SHOOTBAR.value = 0.5f;
        BrickVal = LEVDATA.BrickVal; SetBkgSprite(LEVDATA.BkgVal);
        ROTATOR = new Rotator(RotatorPrefab, LEVDATA.ShootPos, LEVEL_PARENT);
        HAMMER = new Hammer(HammerPrefab, LEVDATA.ShootPos, LEVEL_PARENT);
        CreateBricks(); CreateBalls(); CreateTargets();
        Singleton<GUIManager>.I.UpdateShootCounter();
        Singleton<GUIManager>.I.SHOOTBAR.interactable = true;
        LevelLoaded = true;
        // The state is switched only after every object exists, because entering PlayState
        // restarts physics.
        SetState(GameState.PlayState);
        // The tutorial is shown once, on the first entry to level 1. The flag is saved straight
        // away so it never appears again.
        if ((Level == 1) && (Singleton<DataManager>.I.PROFILE.Tutor == true)) {
            Singleton<DataManager>.I.PROFILE.Tutor = false;
            Singleton<DataManager>.I.SaveProfile();
            Singleton<GUIManager>.I.ShowTutor(false);
        }
        Singleton<GUIManager>.I.DBG(string.Empty);
    } // CreateScene

    /// <summary>
    /// Destroy all scene objects
    /// </summary>
    public void DestroyScene() {
        Singleton<LogManager>.I.Write("Destroying scene...");
        // Coroutines are stopped first so that fades cannot touch targets or the hammer after they
        // are destroyed.
        StopAllCoroutines();
        HAMMER.Destroy(); ROTATOR.Destroy();
        DestroyTargets(); DestroyBalls();
        DestroyBricks();
        LevelLoaded = false;
    } // DestroyScene
    /// <summary>
    /// Restart scene
    /// </summary>
    public void RestartScene() { DestroyScene(); CreateScene(Level); } // RestartScene

    /// <summary>
    /// Set a background texture
    /// </summary>
    public void SetBkgSprite(int idx) {
        // idx must be a valid index into BkgSpriteList.
        BKG.GetComponent<SpriteRenderer>().sprite = BkgSpriteList[idx];
        BkgVal = idx;
    } // SetBkgSprite

    /// <summary>
    /// Set a next background texture
    /// </summary>
    public void SetNextBkg() {
        if (BkgVal < BkgSpriteList.Count - 1) { BkgVal++; SetBkgSprite(BkgVal); }
    } // SetNextBkg

    /// <summary>
    /// Set a previous background texture
    /// </summary>
    public void SetPrevBkg() {
        if (BkgVal > 0) { BkgVal--; SetBkgSprite(BkgVal); }
    } // SetPrevBkg


    /// <summary>
    /// Shoot the hammer
    /// </summary>
    public void ShootTheHammer() {
        HAMMER.Shoot();
        Singleton<GUIManager>.I.SHOOTBAR.interactable = false;
        StartCoroutine(ResetRotator());
        StartCoroutine(ResetShootbarValue());
    } // ShootTheHammer

    /// <summary>
    /// Process hummer collision
    /// </summary>
    /// <param name="col">Collision info</param>
    public void ProcessHammerCollision(Collision col) {
        if (col.gameObject.CompareTag("brk") || col.gameObject.CompareTag("bll")) {
            Rigidbody HamRb = HAMMER.GO.GetComponent<Rigidbody>();
            // The loudness comes from the hammer's momentum, not from the relative velocity.
            // Impacts with momentum of 1 or less make no sound.
            float Magn = (HamRb.velocity * HamRb.mass).magnitude;
            if (Magn > 1.0f) {
                float Vol = 1.0f;
                // Volume steps by momentum magnitude: up to 3 gives 0.1, up to 6 gives 0.25, up to
                // 10 gives 0.5, and anything above gives 1.0.
                if (Magn < 1.0f) Vol = 0.05f;
                else if (Magn < 3.0f) Vol = 0.1f;
                else if (Magn < 6.0f) Vol = 0.25f;
                else if (Magn < 10.0f) Vol = 0.5f;
                // Balls always sound like stone. For bricks the sound follows the texture index: 0
                // is stone, 1 and 2 are wood, 3 is metal.
                if (col.gameObject.CompareTag("bll") || (BrickVal == 0))
                    Singleton<SfxManager>.I.PlaySfx(Sfx.BrickStone, Vol);
                else if ((BrickVal == 1) || (BrickVal == 2))
                    Singleton<SfxManager>.I.PlaySfx(Sfx.BrickWood, Vol);
                else if (BrickVal == 3) Singleton<SfxManager>.I.PlaySfx(Sfx.BrickMetal, Vol);
            }
        }
    } // ProcessHammerCollision

    /// <summary>
    /// Reset hammer
    /// </summary>
    public void ResetHammer() {
        // These coroutines were started through the IEnumerator overload, and StopCoroutine by
        // string only stops coroutines started by name. The game relies on DestroyScene's
        // StopAllCoroutines to end them.
        StopCoroutine("FadeHammer");
        StopCoroutine("ResetRotator");
        StopCoroutine("ResetShootbarValue");
        Singleton<GUIManager>.I.ShootersText.text = HAMMERS.ToString();
        HAMMER.Reset();
        ForceCoeff = 0.0f; ShootbarCurrValue = 0.5f;
        ROTATOR.GO.transform.rotation = Quaternion.identity;
        Singleton<GUIManager>.I.SHOOTBAR.value = 0.5f; Singleton<GUIManager>.I.SHOOTBAR.interactable = true;
    } // ResetHammer
    /// <summary>
    /// Process the hammer
    /// </summary>
    public void ProcessHammer() {
        if ((HAMMER.State == HammerState.Ready) || (HAMMER.State == HammerState.Rotating)) { // If the hammer is ready to shoot
            if (HAMMER.GetRotation() != Quaternion.identity) // if the hummer is rotating
                ROTATOR.UpdateRotation(HAMMER.GetRotation());
            // Recalculate force coefficient for the hummer
            if (Singleton<GUIManager>.I.SHOOTBAR.value != ShootbarCurrValue) {
                // Maps the slider's 0 to 1 range onto -1 to 1 around the centre. For example, 0.25
                // gives -0.5, which is a motor target of -600.
                ForceCoeff = (Singleton<GUIManager>.I.SHOOTBAR.value - 0.5f) / 0.5f;
                // JointMotor is a struct. The copy has to be edited and then assigned back to the
                // hinge for the change to take effect.
                JointMotor HamMotor = HAMMER.GO.GetComponent<HingeJoint>().motor;
                HamMotor.targetVelocity = CTRL.MAX_ANGLE_SPEED * ForceCoeff;
                HAMMER.GO.GetComponent<HingeJoint>().motor = HamMotor;
                ShootbarCurrValue = Singleton<GUIManager>.I.SHOOTBAR.value;
                RotDir = ForceCoeff > 0.0f ? 1 : -1;
            }
            // Any motion away from the centre puts the hammer into Rotating. ForceCoeff stays at 0
            // until the bar is first moved.
            if ((HAMMER.State != HammerState.Rotating) && (ForceCoeff != 0.0f)) HAMMER.State = HammerState.Rotating;
        }
    } // ProcessHammer

    /// <summary>
    /// Fade a hammer from game board
    /// </summary>
    IEnumerator FadeHammer() {
        HAMMER.ResetTimer();
        // Fades the alpha to zero over 0.6 seconds. Each frame removes its share of the 0.6
        // seconds from the alpha.
        while (HAMMER.GetTimerValue() < MAIN.HAMM_FADE_TIME) {
            Color col = HAMMER.GO.GetComponent<Renderer>().material.color;
            HAMMER.GO.GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, col.a - (Time.deltaTime / MAIN.HAMM_FADE_TIME));
            yield return null;
        }
        RemoveHammerFromGameBoard();
        // The hammer count drops only after the fade ends. Until then CheckHammer still treats the
        // hammer as in play.
        HAMMERS--;
        NeedHammerReset = true;
    } // FadeHammer
    /// <summary>
    /// Remove hammer from game board
    /// </summary>
    public void RemoveHammerFromGameBoard() {
        HAMMER.SetRotation(Quaternion.identity);
        // The hammer is parked far below the board instead of being destroyed. ResetHammer reuses
        // the same object for the next shot.
        HAMMER.SetPosition(new Vector3(0.0f, -43.223f, 0.0f));
    } // RemoveHammerFromGameBoard

    /// <summary>
    /// Create bricks
    /// </summary>
    public void CreateBricks() {
        foreach (DataManager.BrickData brkd in LEVDATA.BrickList) {
            GameObject NewObj = Instantiate(BrickPrefab, brkd.Pos, brkd.Rot);
            // The texture is applied and scaled before the parent and scale are set.
            // FixBrickTxtrSize uses the level-data scale, not the transform.
            NewObj.GetComponent<Renderer>().material.SetTexture("_MainTex", BrickTextureList[BrickVal]);
            FixBrickTxtrSize(NewObj, brkd.Scl);
            NewObj.transform.parent = LEVEL_PARENT.transform; NewObj.transform.localScale = brkd.Scl;
            BRICK_LIST.Add(NewObj);
        }
    } // CreateBricks
    /// <summary>
    /// Set a brick texture
    /// </summary>
    public void SetBrickSprite(int idx) {
        foreach (GameObject brk in BRICK_LIST) {
            brk.GetComponent<Renderer>().material.SetTexture("_MainTex", BrickTextureList[idx]);
            BrickVal = idx;
            FixBrickTxtrSize(brk, brk.transform.localScale);
        }
    } // SetBrickSprite
    /// <summary>
    /// Fix texture scale
    /// </summary>
    public void FixBrickTxtrSize(GameObject go, Vector3 Scl) {
        // Stone tiles at 85% of the brick size. Other textures tile once per unit of scale.
        if (BrickVal == 0) // Need to fix texture scale for stone bricks
            go.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(Scl.x * 0.85f, Scl.y * 0.85f));
        else go.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(Scl.x, Scl.y));
    } // FixBrickTxtrSize
    /// <summary>
    /// Set a next brick texture
    /// </summary>
    public void SetNextBrick() {
        if (BrickVal < (BrickTextureList.Count - 1)) { BrickVal++; SetBrickSprite(BrickVal); }
    } // SetNextBrick
    /// <summary>
    /// Set a previous brick texture
    /// </summary>
    public void SetPrevBrick() {
        if (BrickVal > 0) { BrickVal--; SetBrickSprite(BrickVal); }
    } // SetPrevBrick
    /// <summary>
    /// Destroy all bricks
    /// </summary>
    public void DestroyBricks() {
        foreach (GameObject brk in BRICK_LIST) Destroy(brk);
        BRICK_LIST.Clear();
    } // DestroyBricks

    /// <summary>
    /// Create balls
    /// </summary>
    public void CreateBalls() {
        foreach (DataManager.BallData bld in LEVDATA.BallList) {
            GameObject NewObj = Instantiate(BallPrefab, bld.Pos, Quaternion.identity);
            NewObj.transform.parent = LEVEL_PARENT.transform; NewObj.transform.localScale = bld.Scl;
            NewObj.GetComponent<Rigidbody>().sleepThreshold = MAIN.BALL_SLEEP_THOLD;
            NewObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(bld.Scl.x, bld.Scl.y));
            BALL_LIST.Add(NewObj);
        }
    } // CreateBalls
    /// <summary>
    /// Destroy all balls
    /// </summary>
    public void DestroyBalls() {
        foreach (GameObject bll in BALL_LIST) Destroy(bll);
        BALL_LIST.Clear();
    } // DestroyBalls
    /// <summary>
    /// Process balls for collision
    /// </summary>
    /// <param name="col">Collision info</param>
    public void ProcessBallCollision(Collision col, float Magn) {
        if (col.gameObject.CompareTag("ham") || col.gameObject.CompareTag("bll") || col.gameObject.CompareTag("brk")) {
            if (Magn > 1.0f) {
                float Vol = 1.0f;
                if (Magn < 1.0f) Vol = 0.05f;
                else if (Magn < 3.0f) Vol = 0.1f;
                else if (Magn < 6.0f) Vol = 0.25f;
                else if (Magn < 10.0f) Vol = 0.5f;
                if (col.gameObject.CompareTag("ham") || col.gameObject.CompareTag("bll") || (BrickVal == 0))
                    Singleton<SfxManager>.I.PlaySfx(Sfx.BrickStone, Vol);
                else if ((BrickVal == 1) || (BrickVal == 2))
                    Singleton<SfxManager>.I.PlaySfx(Sfx.BrickWood, Vol);
                else if (BrickVal == 3) Singleton<SfxManager>.I.PlaySfx(Sfx.BrickMetal, Vol);
            }
        }
    } // ProcessBallCollision


    // Targets

    /// <summary>
    /// Create targets
    /// </summary>
    public void CreateTargets() {
        foreach (DataManager.TargetData Tgd in LEVDATA.TargetList) {
            TARGET_LIST.Add(new Target(TargetPrefabList[Tgd.Kind], Tgd.Pos, Tgd.Rot, Tgd.Kind, Tgd.Foul, TARGET_PARENT));
        }
    } // CreateTargets
    /// <summary>
    /// Fade out target
    /// </summary>
    /// <param name="Trg">Target</param>
    IEnumerator ProcessSmashedTarget(Target Trg) {
        // The starting alpha of each material slot is taken from the first child. Every child is
        // then faded by that amount over 3 seconds, which assumes all pieces start with the same
        // alpha.
        float A0 = Trg.GO.transform.GetChild(0).GetComponent<Renderer>().materials[0].color.a;
        float A1 = Trg.GO.transform.GetChild(0).GetComponent<Renderer>().materials[1].color.a;
        while (Trg.GetDestrTime() < MAIN.DEBR_FADE_TIME) {
            for (int i = 0; i < Trg.GO.transform.childCount; i++) {
                Color col = Trg.GO.transform.GetChild(i).GetComponent<Renderer>().materials[0].color;
                col.a -= (A0 * Time.deltaTime / MAIN.DEBR_FADE_TIME);
                Trg.GO.transform.GetChild(i).GetComponent<Renderer>().materials[0].color = col;
                col = Trg.GO.transform.GetChild(i).GetComponent<Renderer>().materials[1].color;
                col.a -= (A1 * Time.deltaTime / MAIN.DEBR_FADE_TIME);
                Trg.GO.transform.GetChild(i).GetComponent<Renderer>().materials[1].color = col;
            }
            yield return null;
        }
        Trg.Destroy();
        // Removing from TARGET_LIST here is safe because this runs across frames, never inside the
        // foreach loops over the list.
        TARGET_LIST.Remove(Trg);
    } // ProcessSmashedTarget
    /// <summary>
    /// Find target instance by game object
    /// </summary>
    /// <param name="go">Game object</param>
    public Target FindTarget(GameObject go) {
        foreach (Target trg in TARGET_LIST) {
            if (go.GetInstanceID() == trg.GO.GetInstanceID()) return trg;
        }
        return null;
    } // FindTarget
    /// <summary>
    /// Process smashed target
    /// </summary>
    /// <param name="go">Game object</param>
    /// <param name="col">Collision info</param>
    public bool ProcessTargetCollision(GameObject go, Collision col) {
        Target trg = FindTarget(go);
        // A collision for an unknown object, such as a target already destroyed, is ignored.
        if (trg == null) return false;
        int ColType = 0; Vector3 ColForce = Vector3.zero; float DP = 0.0f;
        Rigidbody trgRigidbody = trg.GO.GetComponent<Rigidbody>();
        if (col.gameObject.CompareTag("brk")) { // Collision with brick
            ColType = 1; ColForce = trgRigidbody.velocity * trgRigidbody.mass;
            // Against a static brick, the impact is the target's own momentum. It is scaled by how
            // squarely the target meets the contact normal, with a dot product of 1 meaning
            // head-on.
            DP = Vector3.Dot(trgRigidbody.velocity.normalized, col.contacts[0].normal.normalized);
        }
        else if (col.gameObject.CompareTag("trg")) { // Collision with other target
            // Uses relative velocity times the reduced mass, m1*m2/(m1+m2). For example, two 1 kg
            // bodies closing at 2 m/s give a magnitude of 1.
            ColType = 2; ColForce = col.relativeVelocity * col.rigidbody.mass * trgRigidbody.mass / (col.rigidbody.mass + trgRigidbody.mass);
            DP = Vector3.Dot(col.relativeVelocity.normalized, col.contacts[0].normal.normalized);
        }
        else if (col.gameObject.CompareTag("ham") || col.gameObject.CompareTag("bll")) {
            ColType = 3; ColForce = col.relativeVelocity * col.rigidbody.mass * trgRigidbody.mass / (col.rigidbody.mass + trgRigidbody.mass);
            DP = Vector3.Dot(col.relativeVelocity.normalized, col.contacts[0].normal.normalized);
        }
        // Glancing or separating contacts (a negative dot product) add no force.
        if (DP < 0.0f) DP = 0.0f; ColForce = ColForce * DP;
        // Smash target according forces, destroy the target and add force to children
        if (((ColType == 1) && (ColForce.magnitude > COLL.WALL_BREAK)) || ((ColType == 2) && (ColForce.magnitude > COLL.TARGET_BREAK)) ||
            ((ColType == 3) && (ColForce.magnitude > COLL.HAMMER_BREAK))) {
            trg.Smash(DebrisPrefabList[(int)trg.Kind]);
            StartCoroutine(ProcessSmashedTarget(trg));
            Singleton<SfxManager>.I.PlayGlassSfx((int)trg.Kind);
            // Push all holes with the force
            float RandForceX = 0.0f; float RandForceY = 0.0f;
            if ((ColType == 1) || (ColType == 2)) {
                // The scatter impulse is capped at 0.25 per axis. Each piece also gets a random
                // tilt of up to 45 degrees around the z axis.
                RandForceX = Mathf.Clamp(ColForce.x * COLL.TARG_DEBRIS_PUSH_COEF, -COLL.PUSH_DEBRIS_FORCE, COLL.PUSH_DEBRIS_FORCE);
                RandForceY = Mathf.Clamp(ColForce.y * COLL.TARG_DEBRIS_PUSH_COEF, -COLL.PUSH_DEBRIS_FORCE, COLL.PUSH_DEBRIS_FORCE);
            } else {
                RandForceX = Mathf.Clamp(ColForce.x * COLL.HAMMER_DEBRIS_PUSH_COEF, -COLL.PUSH_DEBRIS_FORCE, COLL.PUSH_DEBRIS_FORCE);
                RandForceY = Mathf.Clamp(ColForce.y * COLL.HAMMER_DEBRIS_PUSH_COEF, -COLL.PUSH_DEBRIS_FORCE, COLL.PUSH_DEBRIS_FORCE);
            }
            for (int i = 0; i < trg.GO.transform.childCount; i++) { // Process all holders
                Vector3 RandForce = Quaternion.AngleAxis(UnityEngine.Random.Range(-COLL.SPLASH_HALF_ANG, COLL.SPLASH_HALF_ANG), Vector3.forward) * new Vector3(RandForceX, RandForceY, 0.0f);
                trg.GO.transform.GetChild(i).GetComponent<Rigidbody>().AddForce(RandForce, ForceMode.Impulse);
            }
            if (trg.Foul) FOULS++; else TARGETS++;
            return true;
        }
        else if (ColForce.magnitude > 0.01f) Singleton<SfxManager>.I.PlaySfx(Sfx.Contact, ColForce.magnitude / COLL.HAMMER_BREAK); // Collision of moving target
        return false;
    } // ProcessTargetCollision

    /// <summary>
    /// Destroy targets
    /// </summary>
    public void DestroyTargets() {
        foreach (Target Trg in TARGET_LIST) Trg.Destroy();
        TARGET_LIST.Clear();
    } // DestroyTargets
    /// <summary>
    /// Reset hammer rotation
    /// </summary>
    IEnumerator ResetRotator() {
        float SumAngle = 0.0f; float Angle = ROTATOR.GO.transform.rotation.eulerAngles.z;
        // When the rotator is already at zero, it makes a near-full 359 degree spin backwards so
        // that launching still shows the reset animation.
        if (Angle == 0.0f) { Angle = 359.0f; RotDir = -1; }
        // A positive direction travels the complement of the angle, so the rotator keeps spinning
        // forward until it reaches 360.
        if (RotDir > 0) Angle = 360.0f - Angle;
        while (SumAngle < Angle) {
            // The speed is proportional to the total angle, so any reset finishes in about a third
            // of a second. The last step is clipped so it cannot overshoot.
            float A = Angle * Time.deltaTime * MAIN.ROTR_RETURN_SPEED;
            if ((A + SumAngle) > Angle) A = Angle - SumAngle;
            ROTATOR.GO.transform.Rotate(Vector3.forward, A * RotDir);
            SumAngle += A;
            yield return null;
        }
        ROTATOR.GO.transform.rotation = Quaternion.identity;
    } // ResetRotator
    /// <summary>
    /// Reset shootbar value
    /// </summary>
    IEnumerator ResetShootbarValue() {
        float NewVal = 0.0f; float InitVal = Singleton<GUIManager>.I.SHOOTBAR.value;
        ShootbarTimer.Reset();
        while (ShootbarTimer.GetSeconds() < MAIN.SHOOTBAR_RESET_TIME) {
            // The bar moves linearly to 0.5 over 0.25 seconds and is clamped so it never crosses
            // the centre. It is set to exactly 0.5 at the end.
            NewVal = Singleton<GUIManager>.I.SHOOTBAR.value + (0.5f - InitVal) * Time.deltaTime / MAIN.SHOOTBAR_RESET_TIME;
            if (((InitVal < 0.5f) && (NewVal > 0.5f)) || ((InitVal > 0.5f) && (NewVal < 0.5f))) NewVal = 0.5f;
            Singleton<GUIManager>.I.SHOOTBAR.value = NewVal;
            yield return null;
        }
        Singleton<GUIManager>.I.SHOOTBAR.value = 0.5f;
    } // ResetShootbarValue

    /// <summary>
    /// On destroy input
    /// </summary>
    public void OnDestroy() {
        // Deletes this app's key under HKCU\Software\<company>, where Unity keeps PlayerPrefs on
        // Windows. This clears them every time the object is destroyed.
        string KeyString = "Software\\" + Application.companyName;
        using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(KeyString, true)) {
            if (Key != null) Key.DeleteSubKeyTree(Application.productName);
        }
    } // OnDestroy

    /// <summary>
    /// Update level data in editor mode
    /// </summary>
    public void Editor_UpdateLevelData() {
        LEVDATA.Hammers = HAMMERS;
        // The spawn position is stored as the hammer position plus its anchor offset. This matches
        // what Hammer is given as the shoot position.
        LEVDATA.ShootPos = HAMMER.GetPosition() + HAMMER.Anchor;
        HAMMER.SetInitPos(LEVDATA.ShootPos);
        LEVDATA.BrickList.Clear();
        foreach (GameObject GO in BRICK_LIST) {
            LEVDATA.BrickList.Add(new DataManager.BrickData(GO));
        }
        LEVDATA.TargetList.Clear();
        foreach (Target Trg in TARGET_LIST) {
            LEVDATA.TargetList.Add(new DataManager.TargetData(Trg));
        }
        // GOAL is recomputed because targets may have been added or removed in the editor.
        GOAL = 0;
        foreach (DataManager.TargetData trgd in LEVDATA.TargetList)
            if (!trgd.Foul) GOAL++;
    } // Editor_UpdateLevelData
} // GameManager
