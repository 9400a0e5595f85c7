/*
 * Stores the player profile and level layouts as XML through XmlSerializer. The profile lives in
 * Profile.xml under the persistent data path. LoadProfile writes a default profile first if that
 * file is missing, then always reads PROFILE back from disk. Level layouts are written to
 * LevelN.xml under the project's Resources folder and read back by the resource name "LevelN".
 * SaveLevelData takes a snapshot of GameManager's hammer count, shoot position, texture ids and
 * its brick, ball and target lists, then writes it. LoadLevel keeps the loaded level in LEVEL for
 * later callers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class DataManager : Singleton<DataManager>
{
    //======================================================
    // CONTAINER CLASSES
    //======================================================
    [XmlRoot("Profile")]
    public class Profile // <<<<<< Profile.xml
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before it fills
        /// in the properties.
        /// </summary>
        public Profile()
        {
        }

        /// <summary>
        /// Starting state for a new player: Tutor starts true and Done false. LoadProfile calls
        /// this with (1, true), giving level 1 with sound on.
        /// </summary>
        public Profile(int lev, bool sfx)
        {
            Level = lev;
            Sfx = sfx;
            Tutor = true;
            Done = false;
        }

        /// <summary>
        /// Only public read/write properties like these are written by XmlSerializer, each as a
        /// child element of the Profile root.
        /// </summary>
        public int Level { get; set; }
        public bool Sfx { get; set; }
        public bool Tutor { get; set; }
        public bool Done { get; set; }

        public void Save(string path)
        {
            var serializer = new XmlSerializer(typeof(Profile));
            // Passing false for append overwrites any earlier file, and the using block closes the
            // writer even if Serialize throws.
            using (var stream = new StreamWriter(path, false, Encoding.UTF8))
            {
                serializer.Serialize(stream, this);
            }
        }

        public static Profile Load(string path)
        {
            var serializer = new XmlSerializer(typeof(Profile));
            using (var stream = new StreamReader(path, Encoding.UTF8))
            {
                return serializer.Deserialize(stream) as Profile;
            }
        }
    }

    public class BrickData
    {
        public BrickData()
        {
        }

        /// <summary>
        /// Position and rotation are taken in world space, but scale is the local scale, so a
        /// parented brick keeps its own scale and not its scale in the world.
        /// </summary>
        public BrickData(GameObject go)
        {
            Pos = go.transform.position;
            Rot = go.transform.rotation;
            Scl = go.transform.localScale;
        }

        public Vector3 Pos { get; set; }
        public Quaternion Rot { get; set; }
        public Vector3 Scl { get; set; }
    }

    public class BallData
    {
        public BallData()
        {
        }

        /// <summary>
        /// Only position and local scale are kept; balls are saved without a rotation.
        /// </summary>
        public BallData(GameObject go)
        {
            Pos = go.transform.position;
            Scl = go.transform.localScale;
        }

        public Vector3 Pos { get; set; }
        public Vector3 Scl { get; set; }
    }

    public class TargetData
    {
        public TargetData()
        {
        }

        public TargetData(Target trg)
        {
            // The enum is cast to int so the XML holds the kind as a number, which the loader must
            // cast back.
            Kind = (int)trg.Kind;
            Foul = trg.Foul;
            Pos = trg.GetPosition();
            Rot = trg.GetRotation();
        }

        public int Kind { get; set; }
        public bool Foul { get; set; }
        public Vector3 Pos { get; set; }
        public Quaternion Rot { get; set; }
    }

    [XmlRoot("LevelData")]
    public class LevelData // <<<<<< LevelNx.xml
    {
        /// <summary>
        /// Both ignore flags start false, so an XML file without these elements loads them as
        /// false.
        /// </summary>
        public LevelData()
        {
            IgnoreTargMove = false;
            IgnoreBallMove = false;
        }

        public int Hammers { get; set; }            // The amount of hammers "Wrecking Ball" has

        public Vector3 ShootPos { get; set; }       // Store and load "Wrecking Ball" position
        public int BrickVal { get; set; }           // Brick texture identificator 
        public int BkgVal { get; set; }             // Background texture identificator
        public bool IgnoreTargMove { get; set; }
        public bool IgnoreBallMove { get; set; }

        /// <summary>
        /// These are public fields, not properties, and are serialized as well; they start as empty
        /// lists so callers can Add without a null check.
        /// </summary>
        public List<BrickData> BrickList = new List<BrickData>();
        public List<BallData> BallList = new List<BallData>();
        public List<TargetData> TargetList = new List<TargetData>();

        //--------------------------------------------------
        // Save the LevelData object as a .xml file
        // File  : LevelNx.xml
        // Params: level number
        //--------------------------------------------------
        public void Save(int LevNo)
        {
            // For LevNo 3 this gives <dataPath>/Resources/Level3.xml, the same name Load asks
            // Resources for.
            string path = Application.dataPath + "/Resources/Level" + LevNo.ToString() + ".xml";
            var serializer = new XmlSerializer(typeof(LevelData));
            var stream = new StreamWriter(path, false, Encoding.UTF8);
            serializer.Serialize(stream, this);
            stream.Close();
        }

        //--------------------------------------------------
        // Load the LevelData object form an .xml file
        // File  : LevelNx.xml
        // Params: level number
        //--------------------------------------------------
        public static LevelData Load(int LevNo)
        {
            // Resources names leave out the extension, so LevNo 3 looks up "Level3".
            var ta = Resources.Load<TextAsset>("Level" + LevNo.ToString());

            // A missing asset converts to false, so Load returns null and never throws for an
            // unknown level number.
            if (ta)
            {
                var serializer = new XmlSerializer(typeof(LevelData));
                var reader = new XmlTextReader(new StringReader(ta.text));
                // With a null XmlResolver the reader does not fetch external DTDs or entities
                // named in the text.
                reader.XmlResolver = null;
                return serializer.Deserialize(reader) as LevelData;
            }
            return null;
        }
    }


    //======================================================
    // MEMBER FUNCTIONS
    //======================================================	

    // Default constructor
    public DataManager() { }


    [HideInInspector]
    public string ProfileLocation;
    public DataManager.Profile PROFILE;    // User profile
    public DataManager.LevelData LEVEL;    // Current level

    //-------------------------------------
    // AWAKE
    //-------------------------------------    
    void Awake()
    {
        // Inform the app version
        Singleton<LogManager>.I.Write("GLASSSMASH v" + GAME.APP_VER.ToString("F1") + "." + GAME.APP_BUILD.ToString());

        // Load the profile
        this.LoadProfile();
    }

    //-------------------------------------
    // START
    //-------------------------------------
    void Start()
    {
    }


    //-------------------------------------------
    // Load profile data
    //-------------------------------------------
    public void LoadProfile()
    {
        this.ProfileLocation = Path.Combine(Application.persistentDataPath, "Profile.xml");
        // On first run the default profile is written to disk, so the Load below always reads from
        // a file.
        if (File.Exists(this.ProfileLocation) == false)
        {
            Singleton<LogManager>.I.Write("Profile does not exists. Creating...");
            this.PROFILE = new Profile(1, true);
            this.PROFILE.Save(this.ProfileLocation);
        }
        // Runs on both paths, so PROFILE always holds what was read back from disk and not the
        // object built in memory.
        this.PROFILE = Profile.Load(this.ProfileLocation);
    }

    //-------------------------------------------
    // Save the profile data
    //-------------------------------------------
    public void SaveProfile()
    {
        // SaveProfile writes to ProfileLocation, which is set only in LoadProfile, so LoadProfile
        // (run from Awake) must come first.
        if (this.PROFILE != null)
        {
            this.PROFILE.Save(this.ProfileLocation);
        }
        else
        {
            Singleton<LogManager>.I.Write("Can't save profile data!");
        }
    }

    //-------------------------------------------
    // Load the current level data
    //-------------------------------------------
    public DataManager.LevelData LoadLevel(int LevNo)
    {
        this.LEVEL = new LevelData();
        // LEVEL becomes whatever Load returns, which is null when the asset is missing; callers
        // then get null back.
        this.LEVEL = LevelData.Load(LevNo);
        return this.LEVEL;
    }

    //-------------------------------------------
    // Get a reference to the current level data
    //-------------------------------------------
    public DataManager.LevelData GetLevelData()
    {
        return this.LEVEL;
    }

    //-------------------------------------------
    // Store the current level data in a file f"LevelN"
    //-------------------------------------------
    public void SaveLevelData(int LevNo)
    {
        // A fresh LevelData starts with empty lists on each save, and LEVEL is left unchanged.
        var LEV = new LevelData();
        LEV.Hammers = Singleton<GameManager>.I.HAMMERS;
        // The saved shoot position is the hammer position plus its Anchor offset, not the bare
        // hammer position.
        LEV.ShootPos = Singleton<GameManager>.I.HAMMER.GetPosition() + Singleton<GameManager>.I.HAMMER.Anchor;
        LEV.BrickVal = Singleton<GameManager>.I.BrickVal;
        LEV.BkgVal = Singleton<GameManager>.I.BkgVal;

        // Entries are added in list order, so the saved file keeps GameManager's ordering.
        foreach (GameObject go in Singleton<GameManager>.I.BRICK_LIST)
        {
            LEV.BrickList.Add(new BrickData(go));
        }

        foreach (GameObject go in Singleton<GameManager>.I.BALL_LIST)
        {
            LEV.BallList.Add(new BallData(go));
        }

        foreach (Target trg in Singleton<GameManager>.I.TARGET_LIST)
        {
            LEV.TargetList.Add(new TargetData(trg));
        }

        LEV.Save(LevNo);
    }
}
