using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GUIManager : Singleton<GUIManager>
{
	//======================================================
	// MEMBER FUNCTIONS
	//======================================================

    [SerializeField]
    public Camera MainCam;

    [SerializeField]
    protected List<GameObject>  GamePanels = new List <GameObject>();

    public Scrollbar    SHOOTBAR;                         // "WreckingBallBeam" HUD
    public Text         AppVersionText;                   // HUD text showing the game version
    public Text         ShootersText;                     // HUD text showing available hammers
    public GameObject   Map;                              // Map of levels (buttons)
    public GameObject   SfxOffSprite1;                    // Menu image     
    public GameObject   SfxOffSprite2;                    // HUD image      
    public Text         BrickValText;                     // HUD text on Editor panel (brick texture)
    public Text         BkgValText;                       // HUD text on Editor panel (background texture)
    public Text         LevelText;                        // HUD text
    public Text         DBGText;                          // HUD text
    public Dropdown     TrgKnd;                           // HUD selector to add Targets
    public Toggle       TrgFl;                            // Sets the foul target flag

    GameObject          EditorMovedGO;                    // The GO we are working on (Editor Mode only)
    Vector3             EditorMovedGO_Shift = Vector3.zero;

    int ScrNo = 1;     // debug variable for screenshots


    //-------------------------------------
    // START
    //-------------------------------------
    void Start()
    {
        // Set the version label
        this.AppVersionText.text = "v" + GAME.APP_VER.ToString("F1") + "." + GAME.APP_BUILD.ToString();

        // Set SOUND OFF sprite
        this.SfxOffSprite1.SetActive(!Singleton<DataManager>.I.PROFILE.Sfx);
        // Relies on DataManager having loaded PROFILE in its Awake, which Unity runs before any
        // Start.
        this.SfxOffSprite2.SetActive(!Singleton<DataManager>.I.PROFILE.Sfx);
    }

    //-------------------------------------
    // UPDATE
    //-------------------------------------
    void Update()
    {
        //--------------------------------------------------
        // MAIN MENU
        //--------------------------------------------------
        if (Singleton<GameManager>.I.GetState() == GameState.MenuState)
        {
            // On Return, the first press opens the map. A press while the map is open starts the
            // profile's current level.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Show the map if not visible
                if (!GetPanel(GUIPanel.MapPanel).activeInHierarchy) ShowMap();

                // Start the current level
                else MMenuMapLevelButtonClick(Singleton<DataManager>.I.PROFILE.Level);
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Hide the map if visible
                if (this.GetPanel(GUIPanel.MapPanel).activeInHierarchy) CloseMap();

                // Quit the game
                else MMenuCloseAppButtonClick();
            }
        }


        //--------------------------------------------------
        // PLAY MODE
        //--------------------------------------------------
        else if (Singleton<GameManager>.I.GetState() == GameState.PlayState)
        {
            // Restart the level
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Restart is ignored until a level has finished loading.
                if (Singleton<GameManager>.I.LevelLoaded)
                {
                    Debug.Log("Restarting level...");
                    Singleton<LogManager>.I.Write("Restarting level...");
                    this.RestartLevel();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.MenuButtonClick();
            }
        }


        //--------------------------------------------------
        // PAUSE MODE
        //--------------------------------------------------
        else if (Singleton<GameManager>.I.GetState() == GameState.PauseState)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // While paused, only the topmost visible panel reacts, checked in this order.
                if (this.GetPanel(GUIPanel.MapPanel).activeInHierarchy) // level up map is visible
                {
                    this.MMenuMapLevelButtonClick(Singleton<DataManager>.I.PROFILE.Level);
                }
                else if (this.GetPanel(GUIPanel.LosePanel).activeInHierarchy)
                {
                    this.Pause_RestartLevel();
                }
                else if (this.GetPanel(GUIPanel.TutorPanel).activeInHierarchy) // tutorial message is visible
                {
                    this.CloseTutor();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.GetPanel(GUIPanel.PausePanel).activeInHierarchy) // pause screen is visible
                {
                    this.MenuButtonClick();
                }
                else if (this.GetPanel(GUIPanel.MapPanel).activeInHierarchy) // level up map is visible
                {
                    this.CloseMap();
                }
                else if (this.GetPanel(GUIPanel.LosePanel).activeInHierarchy) // lose panel is visible
                {
                    this.Pause_ExitButtonClick();
                }
                else if (this.GetPanel(GUIPanel.TutorPanel).activeInHierarchy) // tutorial message is visible
                {
                    this.CloseTutor();
                }
            }
        }

        //--------------------------------------------------
        // ALL STATES
        //--------------------------------------------------
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // Store data in the log
            Singleton<LogManager>.I.Write("*******************{");
            Singleton<LogManager>.I.Write("Game State: " + Singleton<GameManager>.I.GetState().ToString());
            Singleton<LogManager>.I.Write("Ignore targets: " + Singleton<DataManager>.I.LEVEL.IgnoreTargMove.ToString());
            Singleton<LogManager>.I.Write("Ignore balls: " + Singleton<DataManager>.I.LEVEL.IgnoreBallMove.ToString());
            Singleton<LogManager>.I.Write("HAMMER.State: " + Singleton<GameManager>.I.HAMMER.State.ToString());
            Singleton<LogManager>.I.Write("HAMMER.GetVel(): " + Singleton<GameManager>.I.HAMMER.GetVel().ToString());
            Singleton<LogManager>.I.Write("HAMMER.GetVel().magnitude: " + Singleton<GameManager>.I.HAMMER.GetVel().magnitude.ToString());
            Singleton<LogManager>.I.Write("HAMMER.GetAngVel(): " + Singleton<GameManager>.I.HAMMER.GetAngVel().ToString());
            Singleton<LogManager>.I.Write("HAMMER.GetAngVel().magnitude: " + Singleton<GameManager>.I.HAMMER.GetAngVel().magnitude.ToString());
            Singleton<LogManager>.I.Write("HAMMER.GetRotation(): " + Singleton<GameManager>.I.HAMMER.GetRotation().ToString());
            Singleton<LogManager>.I.Write("HAMMER.IsSleeping(): " + Singleton<GameManager>.I.HAMMER.IsSleeping().ToString());
      if (Singleton<GameManager>.I.HAMMER.GO.GetComponent<HingeJoint>() != null)
      {
        Singleton<LogManager>.I.Write("Motor.targetVelocity: " + Singleton<GameManager>.I.HAMMER.GO.GetComponent<HingeJoint>().motor.targetVelocity.ToString());
      }
      Singleton<LogManager>.I.Write("SHOOTBAR.value: " + SHOOTBAR.value.ToString());
            Singleton<LogManager>.I.Write("HAMMERS: " + Singleton<GameManager>.I.HAMMERS.ToString());
            Singleton<LogManager>.I.Write("TARGETS: " + Singleton<GameManager>.I.TARGETS.ToString());
            Singleton<LogManager>.I.Write("GOAL: " + Singleton<GameManager>.I.GOAL.ToString());
            Singleton<LogManager>.I.Write("TARGET_LIST Count: " + Singleton<GameManager>.I.TARGET_LIST.Count.ToString());
            Singleton<LogManager>.I.Write("FOULS: " + Singleton<GameManager>.I.FOULS.ToString());
            Singleton<LogManager>.I.Write("EDITOR_MODE: " + Singleton<GameManager>.I.EDITOR_MODE.ToString());
            Singleton<LogManager>.I.Write("*******************}");

            this.DBG("Game data logged");
        }

        // debug key >> screenshot F12
        if (Input.GetKeyDown(KeyCode.F12))
        {
            // The counter increments on every capture, so repeated presses within a run do not
            // overwrite earlier files.
            string file = "Screenshot" + (ScrNo++) + ".png";
            Application.CaptureScreenshot(file);
            Debug.Log(file + " saved to the root directory");
        }
    }

    //--------------------------------------------------
    // Get a panel by ID
    //--------------------------------------------------
    public GameObject GetPanel(GUIPanel panel)
    {
        // Indexes GamePanels by the enum's value, so the list order in the inspector must match
        // the GUIPanel enum order.
        return GamePanels[(int)panel];
    }

    //--------------------------------------------------
    // Show a panel by ID
    //--------------------------------------------------
    public void ShowPanel(GUIPanel panel)
    {
        if (!GamePanels[(int)panel].activeInHierarchy) GamePanels[(int)panel].SetActive(true);
    }

    //--------------------------------------------------
    // Hide a panel by ID
    //--------------------------------------------------
    public void HidePanel(GUIPanel panel)
    {
        if (GamePanels[(int)panel].activeInHierarchy) GamePanels[(int)panel].SetActive(false);
    }


    //--------------------------------------------------
    // Show map panel
    //--------------------------------------------------
    public void ShowMap(bool PlayClick = true)
    {
        if (PlayClick) Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        this.CheckMapButtons();
        this.ShowPanel(GUIPanel.MapPanel);
    }

    //--------------------------------------------------
    // Check map buttons states
    //--------------------------------------------------
    public void CheckMapButtons()
    {
        for (int i = 0; i < Map.transform.childCount; i++)
        {
            int levno = 0;
            Button b = Map.transform.GetChild(i).GetComponent<Button>();
            // Button names are expected to carry the level number after a five-character prefix,
            // e.g. "Level7" gives 7. If parsing fails, levno stays 0, and 0 <= Level makes the
            // button interactable.
            int.TryParse(b.name.Substring(5), out levno);

            // Set the state of the button (interactable)
            b.interactable = (levno <= Singleton<DataManager>.I.PROFILE.Level);

            if (b.interactable)
            {
                // Only unlocked buttons get their label recoloured. Locked ones keep the colour
                // set on the prefab.
                b.GetComponentsInChildren<Text>()[0].color = new Color(0.862f, 0.862f, 0.862f);
            }

            // The current level is enlarged only while the game is not finished. Once Done, every
            // level shows at the normal size.
            if (levno == Singleton<DataManager>.I.PROFILE.Level && !Singleton<DataManager>.I.PROFILE.Done)
            {
                b.GetComponentsInChildren<Text>()[0].fontSize = 52; // Expand current level
            }
            else
            {
                b.GetComponentsInChildren<Text>()[0].fontSize = 42;
            }

            // The second Text child is the "Play" hint. It shows on the current level even when
            // Done.
            b.GetComponentsInChildren<Text>()[1].enabled = (levno == Singleton<DataManager>.I.PROFILE.Level); // "Play" text shows on current level
        }
    }

    //--------------------------------------------------
    // Close map panel
    //--------------------------------------------------
    public void CloseMap()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        this.HidePanel(GUIPanel.MapPanel);

        // If game is on pause
        if (Singleton<GameManager>.I.GetState() == GameState.PauseState)
        {
            // Level done! Return to the MENU scene
            if (Singleton<GameManager>.I.IsLevelDone())
            {
                 // A finished level is torn down and the menu is shown. Otherwise closing the map
                 // resumes play.
                 Singleton<GameManager>.I.DestroyScene();
                this.HidePanel(GUIPanel.PausePanel);
                this.HidePanel(GUIPanel.LosePanel);
                this.HidePanel(GUIPanel.PlayPanel);
                this.ShowPanel(GUIPanel.MenuPanel);
                Singleton<GameManager>.I.SetState(GameState.MenuState);
            }
            // Back to the level
            else Singleton<GameManager>.I.SetState(GameState.PlayState);
        }
    }

    //--------------------------------------------------
    // Close application from main menu
    //--------------------------------------------------
    public void MMenuCloseAppButtonClick()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        Application.Quit(); // QUIT APP!
    }

    //--------------------------------------------------
    // Switch ON/OFF sounds
    //--------------------------------------------------
    public void SwitchSfxButtonClick()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        Singleton<SfxManager>.I.SetMute(!Singleton<SfxManager>.I.IsMute());
        // Sfx is saved as the inverse of mute and written at once, so the setting survives a
        // restart. The click plays before the toggle, so it is heard when turning sound off.
        Singleton<DataManager>.I.PROFILE.Sfx = !Singleton<SfxManager>.I.IsMute();
        Singleton<DataManager>.I.SaveProfile();

        this.SfxOffSprite1.SetActive(Singleton<SfxManager>.I.IsMute());
        this.SfxOffSprite2.SetActive(Singleton<SfxManager>.I.IsMute());
    }


    //--------------------------------------------------
    // Load a level and start playing
    // Called from :Levels panel (by button click)
    //--------------------------------------------------
    public void MMenuMapLevelButtonClick(int Lvl)
    {
        Singleton<LogManager>.I.Write("Loading level " + Lvl + "...");
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        // Destroy current level
        if (Singleton<GameManager>.I.LevelLoaded) Singleton<GameManager>.I.DestroyScene();

        // Create the new scene
        Singleton<GameManager>.I.CreateScene(Lvl);

        // Update GUI
        this.HidePanel(GUIPanel.MenuPanel);
        this.HidePanel(GUIPanel.MapPanel);
        this.ShowPanel(GUIPanel.PlayPanel);
    }


    //--------------------------------------------------
    // Close Levels panel
    //--------------------------------------------------
    public void MMenuMapCloseButtonClick()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        if (this.GetPanel(GUIPanel.MapPanel).activeInHierarchy) this.GetPanel(GUIPanel.MapPanel).SetActive(false);
    }

    //--------------------------------------------------
    // Handle menu key (PAUSE/UNPAUSE)
    //--------------------------------------------------
    public void MenuButtonClick()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        // Currently playing, so pause
        if (Singleton<GameManager>.I.GetState() == GameState.PlayState)
        {
            this.ShowPanel(GUIPanel.PausePanel);
            Singleton<GameManager>.I.SetState (GameState.PauseState);
            // Refreshes the level number shown on the pause screen.
            this.LevelText.text = Singleton<GameManager>.I.GetLevel().ToString();
        }
        // Game is on PAUSE, so play
        else
        {
            this.HidePanel(GUIPanel.PausePanel);
            Singleton<GameManager>.I.SetState (GameState.PlayState);
        }
    }

    //--------------------------------------------------
    // Restart current scene or reset (when success or failed)
    //--------------------------------------------------
    public void RestartLevel()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        Singleton<GameManager>.I.RestartScene();
    }


    //--------------------------------------------------
    // Show the tutorial
    //--------------------------------------------------
    public void ShowTutor(bool ClickSfx) // true when called from pause panel
    {
        Singleton<LogManager>.I.Write("Show tutorial...");
        if (ClickSfx) Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        // PAUSE: Panel PAUSE off (Panel TUTOR on)
        if (Singleton<GameManager>.I.GetState() == GameState.PauseState)
        {
            this.HidePanel(GUIPanel.PausePanel);
        }
        else Singleton<GameManager>.I.SetState(GameState.PauseState);
        this.ShowPanel(GUIPanel.TutorPanel);
    }

    //-------------------------------------
    // Close the tutorial
    //-------------------------------------
    public void CloseTutor()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        this.HidePanel(GUIPanel.TutorPanel);
        // Closing the tutorial always resumes play, whichever state opened it.
        Singleton<GameManager>.I.SetState(GameState.PlayState);
    }

    //--------------------------------------------------
    // Show the Lose panel with the animation
    //--------------------------------------------------
    public void ShowLosePanel()
    {
        this.UpdateShootCounter();
        this.ShowPanel(GUIPanel.LosePanel);
    }

    //--------------------------------------------------
    // Shoot operation (end of drag!)
    // Called from Scrollbar event trigger
    //--------------------------------------------------
    public void EndOfDragShootbar()
    {
        // Drag ends are ignored while the bar is disabled, so no shot fires then.
        if (SHOOTBAR.interactable)
        {
            Singleton<GameManager>.I.ShootTheHammer();
        }
    }

    //--------------------------------------------------
    // Update the hammers counter
    //--------------------------------------------------
    public void UpdateShootCounter()
    {
        ShootersText.text = Singleton<GameManager>.I.HAMMERS.ToString();
    }


    //--------------------------------------------------
    // Restart level button in Pause panel
    //--------------------------------------------------
    public void Pause_RestartLevel()
    {
        this.HidePanel(GUIPanel.LosePanel);
        this.RestartLevel();
    }

    //--------------------------------------------------
    // Show Levels panel
    //--------------------------------------------------
    public void Pause_ShowMap()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!
        this.HidePanel(GUIPanel.PausePanel);
        this.ShowPanel(GUIPanel.MapPanel);
        this.CheckMapButtons();
    }

    //--------------------------------------------------
    // Exit level button
    //--------------------------------------------------
    public void Pause_ExitButtonClick()
    {
        Singleton<SfxManager>.I.PlaySfx(Sfx.Click); // Click!

        // Destroy level
        Singleton<GameManager>.I.DestroyScene();

        // MainMenu <<<<<<<<
        this.HidePanel(GUIPanel.PausePanel);
        this.HidePanel(GUIPanel.LosePanel);
        this.HidePanel(GUIPanel.PlayPanel);
        this.ShowPanel(GUIPanel.MenuPanel);
        Singleton<GameManager>.I.SetState(GameState.MenuState);
    }

    //--------------------------------------------------
    // Show a message in the DBG text field (STRING)
    //--------------------------------------------------
    public void DBG(string str)
    {
        // Debug text is only written while its field is visible.
        if (this.DBGText.IsActive()) this.DBGText.text = str;
    }

    //--------------------------------------------------
    // Show a message in the DBG text field (INT)
    //--------------------------------------------------
    public void DBG(int i)
    {
        if (this.DBGText.IsActive()) this.DBGText.text = i.ToString();
    }

    //--------------------------------------------------
    // Show a message in the DBG text field (FLOAT)
    //--------------------------------------------------
    public void DBG(float f)
    {
        if (this.DBGText.IsActive()) this.DBGText.text = f.ToString();
    }

    //===========================================================
    // EDITOR MODE
    //===========================================================

    //--------------------------------------------------
    // Switch on/off Editor Mode
    //--------------------------------------------------
    public void Editor_SwitchEditorMode()
    {
        Singleton<GameManager>.I.EDITOR_MODE = !Singleton<GameManager>.I.EDITOR_MODE;

        this.GetPanel(GUIPanel.EditorPanel).SetActive(Singleton<GameManager>.I.EDITOR_MODE);

        // ON >> show GUI / OFF >> Hide GUI
        if (Singleton<GameManager>.I.EDITOR_MODE)
        {
            // A time scale of 0 freezes physics so objects stay where they are placed.
            Time.timeScale = 0;
            // The hinge is removed so the hammer can be repositioned freely.
            Singleton<GameManager>.I.HAMMER.DestroyHingeJoint(); // hammer dynamics OFF

            string[] tri = System.Enum.GetNames(typeof(TargetKind)); // Load target kind list
            // AddOptions appends, which is why leaving editor mode clears the list. Otherwise each
            // toggle would duplicate the entries.
            this.TrgKnd.AddOptions(new List<string>(tri)); // Show target kind list

            this.BrickValText.text = Singleton<GameManager>.I.BrickVal.ToString(); // Show brick texture value
            this.BkgValText.text = Singleton<GameManager>.I.BkgVal.ToString(); // Show background texture value

            this.DBG("EDITOR MODE is ON");
        }
        else
        {
            // Reads the hammer position before the hinge is rebuilt, so the new joint anchors at
            // the edited spot.
            Singleton<GameManager>.I.Editor_UpdateLevelData(); // Save position of the hammer

            Singleton<GameManager>.I.HAMMER.AddHingeJoint(); // hammer dynamics ON
            Singleton<GameManager>.I.HAMMER.State = HammerState.Ready;

            this.TrgKnd.ClearOptions(); // Hide target kind list
            // Physics resumes only after the hinge is back and the hammer is Ready.
            Time.timeScale = 1;

            this.DBG("EDITOR MODE is OFF");
        }
    }

    //-------------------------------------------
    // Resize the GO
    // Called from editor panel: ScaleX, ScaleY
    //-------------------------------------------	
    public void Editor_SetGOScale(float X, float Y, float Z)
    {
        // Each change re-fits the brick texture tiling to the new size.
        EditorMovedGO.transform.localScale = new Vector3(X, Y, Z);
        Singleton<GameManager>.I.FixBrickTxtrSize(EditorMovedGO, EditorMovedGO.transform.localScale); // texture tiling
        this.DBG_EditorMovedGO();
    }

    //-------------------------------------------
    // Rotate the GO
    // Called from the editor panel: Rotate
    //-------------------------------------------	
    public void Editor_RotateGO(float Angle)
    {
        EditorMovedGO.transform.Rotate(Vector3.forward, Angle);
        this.DBG_EditorMovedGO();
    }

    //-------------------------------------------
    // Increment/decrement the amount of hammers in the shoot dashboard
    //-------------------------------------------	
    public void Editor_ShooterPlus()
    {
        Singleton<GameManager>.I.HAMMERS++;
        this.UpdateShootCounter(); // GUI
    }
    public void Editor_ShooterMinus()
    {
        // Keeps at least one hammer in a level.
        if (Singleton<GameManager>.I.HAMMERS > 1) // Rule
        {
            Singleton<GameManager>.I.HAMMERS--;
            this.UpdateShootCounter(); // GUI
        }
    }

    //-------------------------------------------
    // Increment/decrement texture ID (Bricks and Background)
    //-------------------------------------------	
    public void Editor_NextBrick()
    {
        Singleton<GameManager>.I.SetNextBrick();
        this.BrickValText.text = Singleton<GameManager>.I.BrickVal.ToString();
    }
    public void Editor_PrevBrick()
    {
        Singleton<GameManager>.I.SetPrevBrick();
        this.BrickValText.text = Singleton<GameManager>.I.BrickVal.ToString();
    }
    public void Editor_NextBkg()
    {
        Singleton<GameManager>.I.SetNextBkg();
        this.BkgValText.text = Singleton<GameManager>.I.BkgVal.ToString();
    }
    public void Editor_PrevBkg()
    {
        Singleton<GameManager>.I.SetPrevBkg();
        this.BkgValText.text = Singleton<GameManager>.I.BkgVal.ToString();
    }

    //--------------------------------------------------
    // Get the GO object on the screen for movement (Editor mode)
    //--------------------------------------------------
    public void Editor_GetObjectAt(Vector3 MousePos)
    {
        // Picks only from layers 8, 9 and 13 (mask 256 + 512 + 8192 = 8896), within 10 units of
        // the camera.
        int layerMask = (1 << 8) + (1 << 9) + (1 << 13);
        RaycastHit hit;

        // Cast a ray from the touch spot
        if (Physics.Raycast(MainCam.ScreenPointToRay(MousePos), out hit, 10, layerMask))
        {
            // Get the GO reference
            EditorMovedGO = hit.collider.gameObject; // GO we want to move
            // Remembers where on the object the click landed, so dragging keeps that offset
            // instead of snapping the object's centre to the cursor.
            EditorMovedGO_Shift = hit.point - EditorMovedGO.transform.position; // Keep our distance against the bricks
            // Depth is dropped so drags only shift X and Y. Objects stay on the z = 0 plane.
            EditorMovedGO_Shift.z = 0;
        }
    }

    //--------------------------------------------------
    // Move Wrecking Ball and its anchor
    //--------------------------------------------------
    public void Editor_DragObjectTo(Vector3 MousePos)
    {
        // Drags hit only the background on layer 11, so the object being moved never blocks its
        // own ray.
        int layerMask = 1 << 11; // Background=11
        RaycastHit hit;

        // Cast a ray from the touch spot
        if (Physics.Raycast(MainCam.ScreenPointToRay(MousePos), out hit, 10, layerMask))
        {
            // X,Y Position >> Round!
            EditorMovedGO.transform.position = new Vector3((float)System.Math.Round(hit.point.x, 2),
                                                            (float)System.Math.Round(hit.point.y, 2),
                                                           0) - EditorMovedGO_Shift;

            if (EditorMovedGO == Singleton<GameManager>.I.HAMMER.GO)
            {
                // The rotator must follow the hammer at the same position-plus-Anchor offset that
                // SaveLevelData stores as ShootPos.
                Singleton<GameManager>.I.ROTATOR.SetPosition(EditorMovedGO.transform.position + Singleton<GameManager>.I.HAMMER.Anchor);
            }

            this.DBG_EditorMovedGO();
        }
    }

    //--------------------------------------------------
    // Move Wrecking Ball, assign X and Y (from editor panel)
    //--------------------------------------------------
    public void Editor_MoveObjectTo(float X, float Y)
    {
        // X,Y Position
        EditorMovedGO.transform.position = new Vector3(X, Y, 0);

        if (EditorMovedGO == Singleton<GameManager>.I.HAMMER.GO)
        {
            Singleton<GameManager>.I.ROTATOR.SetPosition(EditorMovedGO.transform.position + Singleton<GameManager>.I.HAMMER.Anchor);
        }

        this.DBG_EditorMovedGO();
    }

    //--------------------------------------------------
    // Delete currently selected brick
    //--------------------------------------------------
    public void Editor_RemoveBrick()
    {
        if (EditorMovedGO)
        {
            // Dropped from the list before destruction, so later saves never read a destroyed
            // object.
            Singleton<GameManager>.I.BRICK_LIST.Remove(EditorMovedGO);
            Destroy(EditorMovedGO);
            EditorMovedGO = null;
        }
    }

    //--------------------------------------------------
    // Delete currently selected ball
    //--------------------------------------------------
    public void Editor_RemoveBall()
    {
        if (EditorMovedGO)
        {
            Singleton<GameManager>.I.BALL_LIST.Remove(EditorMovedGO);
            Destroy(EditorMovedGO);
            EditorMovedGO = null;
        }
    }

    //--------------------------------------------------
    // Dalete currently selected target
    //--------------------------------------------------
    public void Editor_RemoveTarget()
    {
        if (EditorMovedGO)
        {
            Target TRG = Singleton<GameManager>.I.FindTarget(EditorMovedGO);
            Singleton<GameManager>.I.TARGET_LIST.Remove(TRG);
            // Removes the target from the list first, then destroys it, for the same reason as
            // with bricks.
            TRG.Destroy();
            EditorMovedGO = null;
        }
    }

    //--------------------------------------------------
    // Instantiate a new Brick according to the Brick ID value
    //--------------------------------------------------
    public void Editor_AddBrick()
    {
        GameObject BRK = Instantiate(Singleton<GameManager>.I.BrickPrefab, Vector3.zero, Quaternion.identity);
        BRK.GetComponent<Renderer>().material.SetTexture("_MainTex", Singleton<GameManager>.I.BrickTextureList[Singleton<GameManager>.I.BrickVal]);
        BRK.transform.parent = Singleton<GameManager>.I.LEVEL_PARENT.transform; // set parent
        Singleton<GameManager>.I.FixBrickTxtrSize(BRK, BRK.transform.localScale); // texture tiling
        Singleton<GameManager>.I.BRICK_LIST.Add(BRK); // Update list
    }

    //--------------------------------------------------
    // Instantiate a new Brick with the properties of the selected one
    //--------------------------------------------------
    public void Editor_DuplicateBrick()
    {
        // The copy takes the source's rotation and scale but the current BrickVal texture, and it
        // spawns at the origin rather than beside the source.
        GameObject BRK = Instantiate(Singleton<GameManager>.I.BrickPrefab, Vector3.zero, EditorMovedGO.transform.rotation);
        BRK.GetComponent<Renderer>().material.SetTexture("_MainTex", Singleton<GameManager>.I.BrickTextureList[Singleton<GameManager>.I.BrickVal]);
        BRK.transform.parent = Singleton<GameManager>.I.LEVEL_PARENT.transform; // set parent
        BRK.transform.localScale = EditorMovedGO.transform.localScale;
        Singleton<GameManager>.I.FixBrickTxtrSize(BRK, BRK.transform.localScale); // texture tiling
        Singleton<GameManager>.I.BRICK_LIST.Add(BRK); // Update list
    }

    //--------------------------------------------------
    // Instantiate a new Ball
    //--------------------------------------------------
    public void Editor_AddBall()
    {
        GameObject BALL = Instantiate(Singleton<GameManager>.I.BallPrefab, Vector3.zero, Quaternion.identity);
        BALL.transform.parent = Singleton<GameManager>.I.LEVEL_PARENT.transform; // set parent
        // Tiles the ball texture by the ball's scale, so larger balls repeat the texture instead
        // of stretching it.
        BALL.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(BALL.transform.localScale.x, BALL.transform.localScale.y));
        Singleton<GameManager>.I.BALL_LIST.Add(BALL); // Update list
    }

    //--------------------------------------------------
    // Instantiate a new Target
    //--------------------------------------------------
    public void Editor_AddTarget()
    {
                       // ref uses the TargetKind index from the dropdown list     rotation TargetFoul toggle   
        Singleton<GameManager>.I.TARGET_LIST.Add(new Target(Singleton<GameManager>.I.TargetPrefabList[TrgKnd.value], Vector3.zero, Quaternion.identity, TrgKnd.value, TrgFl.isOn, Singleton<GameManager>.I.TARGET_PARENT));
    }

    //--------------------------------------------------
    // Shows debug info for edited objects
    //--------------------------------------------------
    public void DBG_EditorMovedGO()
    {
        this.DBG("Pos=" + EditorMovedGO.transform.position.ToString("F") + "\nRot=" + EditorMovedGO.transform.rotation.ToString("F") + "\nScl=" + EditorMovedGO.transform.localScale.ToString("F"));
    }
}
