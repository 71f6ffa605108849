/*
 * Holds the configuration for one training scenario. It has tables that map the world positions of
 * staff avatars and radiation shields to slot indices, the allowed imaging settings, the phase
 * texts, and the answers each phase is scored against. One static instance is shared. GetInstance
 * builds it lazily from hard-coded defaults. SetInstance swaps in a replacement, which can come
 * from a Newtonsoft-read file, a SimpleJSON document or a server download. Positions are kept as
 * Vector3-keyed dictionaries, and the Vector3Json array properties carry them through JSON.
 * Position-to-slot lookups allow half a unit per axis; slot-to-position lookups match the index
 * exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using SimpleJSON;
namespace Assets.Scripts
{
    public class GameData
    {
        /// <summary>
        /// Source fetched by tryToReadFromServer; its body is parsed with SimpleJSON and handed to
        /// SetInstanceFromJson, not to Newtonsoft.
        /// </summary>
        private static string pathToServer = "https://gamedata.example/data.json";
        /// <summary>
        /// Relative path read by tryToReadFromFile and written by saveToFile, both resolved against
        /// the process working directory; setPathToFile changes it for later calls.
        /// </summary>
        private static string pathToFile = "data.json";
        /// <summary>
        /// The shared GameData returned by GetInstance; every loader replaces it wholesale through
        /// SetInstance rather than editing it in place.
        /// </summary>
        private static GameData instance = null;
        /// <summary>
        /// Becomes true on the first GetInstance call. From then on GetInstance returns whatever
        /// instance holds, unless instance has been set to null.
        /// </summary>
        private static bool readFromJson = false;
        /// <summary>
        /// Maps an exact world position to a slot index (0, 1 or 2 in the defaults). Lookups by
        /// position go through closeEnough, so a caller's vector need not equal a key exactly.
        /// </summary>
        private Dictionary<Vector3, int> nurseLoc;
        private Dictionary<Vector3, int> technicianLoc;
        private Dictionary<Vector3, int> surgeonLoc;

        /// <summary>
        /// Shield slot tables, built and queried the same way as the avatar tables but without log
        /// output during lookups.
        /// </summary>
        private Dictionary<Vector3, int> tableShieldLoc;
        private Dictionary<Vector3, int> ceilingShieldLoc;

        /// <summary>
        /// Public and filled only by SetDefaultValues or populateDics; the constructor leaves it
        /// null, so getSID needs one of those to have run first.
        /// </summary>
        public Dictionary<UserInfo.SIDPos, int> SIDLoc;
       

        /// <summary>
        /// Starting positions per role; the constructor sets each one equal to the position of slot
        /// 1 in that role's table.
        /// </summary>
        private Vector3 defaultNurseLocation;
        private Vector3 defaultTechnicianLocation;
        private Vector3 defaultSurgeonLocation;
        #region jsonable
        /// <summary>
        /// JSON-facing view of nurseLoc. The getter copies the pairs into a new array in dictionary
        /// enumeration order, so later edits to the array do not reach the dictionary. The setter
        /// discards the old dictionary and rebuilds it; a duplicate position makes Dictionary.Add
        /// throw ArgumentException, and a null array throws on the foreach.
        /// </summary>
        public KeyValuePair<Vector3Json, int>[] NurseLoc
        {
            get {
                int i = 0;
                KeyValuePair<Vector3Json, int>[] output = new KeyValuePair<Vector3Json, int>[nurseLoc.Count];
                foreach(Vector3 key in nurseLoc.Keys)
                {
                    Vector3Json v = new Vector3Json(key.x, key.y, key.z);
                    output[i] = new KeyValuePair<Vector3Json, int>(v, nurseLoc[key]);
                    i++;
                }
                return output;
            }
            set {
                nurseLoc = new Dictionary<Vector3, int>();
                foreach(KeyValuePair<Vector3Json, int> pair in value)
                {
                    nurseLoc.Add(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z), pair.Value);
                }
            }
        }
        /// <summary>
        /// Same conversion as NurseLoc, applied to technicianLoc, with the same duplicate and null
        /// behaviour in the setter.
        /// </summary>
        public KeyValuePair<Vector3Json, int>[] TechnicianLoc
        {
            get
            {
                int i = 0;
                KeyValuePair<Vector3Json, int>[] output = new KeyValuePair<Vector3Json, int>[technicianLoc.Count];
                foreach (Vector3 key in technicianLoc.Keys)
                {
                    Vector3Json v = new Vector3Json(key.x, key.y, key.z);
                    output[i] = new KeyValuePair<Vector3Json, int>(v, technicianLoc[key]);
                    i++;
                }
                return output;
            }
            set
            {
                technicianLoc = new Dictionary<Vector3, int>();
                foreach (KeyValuePair<Vector3Json, int> pair in value)
                {
                    technicianLoc.Add(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z), pair.Value);
                }
            }
        }
        /// <summary>
        /// Same conversion as NurseLoc, applied to surgeonLoc.
        /// </summary>
        public KeyValuePair<Vector3Json, int>[] SurgeonLoc
        {
            get
            {
                int i = 0;
                KeyValuePair<Vector3Json, int>[] output = new KeyValuePair<Vector3Json, int>[surgeonLoc.Count];
                foreach (Vector3 key in surgeonLoc.Keys)
                {
                    Vector3Json v = new Vector3Json(key.x, key.y, key.z);
                    output[i] = new KeyValuePair<Vector3Json, int>(v, surgeonLoc[key]);
                    i++;
                }
                return output;
            }
            set
            {
                surgeonLoc = new Dictionary<Vector3, int>();
                foreach (KeyValuePair<Vector3Json, int> pair in value)
                {
                    surgeonLoc.Add(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z), pair.Value);
                }
            }
        }
        /// <summary>
        /// Same conversion as NurseLoc, applied to tableShieldLoc.
        /// </summary>
        public KeyValuePair<Vector3Json, int>[] TableShieldLoc
        {
            get
            {
                int i = 0;
                KeyValuePair<Vector3Json, int>[] output = new KeyValuePair<Vector3Json, int>[tableShieldLoc.Count];
                foreach (Vector3 key in tableShieldLoc.Keys)
                {
                    Vector3Json v = new Vector3Json(key.x, key.y, key.z);
                    output[i] = new KeyValuePair<Vector3Json, int>(v, tableShieldLoc[key]);
                    i++;
                }
                return output;
            }
            set
            {
                tableShieldLoc = new Dictionary<Vector3, int>();
                foreach (KeyValuePair<Vector3Json, int> pair in value)
                {
                    tableShieldLoc.Add(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z), pair.Value);
                }
            }
        }
        /// <summary>
        /// Same conversion as NurseLoc, applied to ceilingShieldLoc.
        /// </summary>
        public KeyValuePair<Vector3Json, int>[] CeilingShieldLoc
        {
            get
            {
                int i = 0;
                KeyValuePair<Vector3Json, int>[] output = new KeyValuePair<Vector3Json, int>[ceilingShieldLoc.Count];
                foreach (Vector3 key in ceilingShieldLoc.Keys)
                {
                    Vector3Json v = new Vector3Json(key.x, key.y, key.z);
                    output[i] = new KeyValuePair<Vector3Json, int>(v, ceilingShieldLoc[key]);
                    i++;
                }
                return output;
            }
            set
            {
                ceilingShieldLoc = new Dictionary<Vector3, int>();
                foreach (KeyValuePair<Vector3Json, int> pair in value)
                {
                    ceilingShieldLoc.Add(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z), pair.Value);
                }
            }
        }
        /// <summary>
        /// Each get builds a fresh Vector3Json from the stored Vector3 struct, so changing the
        /// returned object does not move the stored default; only the setter does.
        /// </summary>
        public Vector3Json DefaultNurseLocation {
            get {
                return new Vector3Json(defaultNurseLocation.x, defaultNurseLocation.y, defaultNurseLocation.z);
            }
            set
            {
                defaultNurseLocation = new Vector3(value.x, value.y, value.z);
            }
        }
        public Vector3Json DefaultTechnicianLocation
        {
            get
            {
                return new Vector3Json(defaultTechnicianLocation.x, defaultTechnicianLocation.y, defaultTechnicianLocation.z);
            }
            set
            {
                defaultTechnicianLocation = new Vector3(value.x, value.y, value.z);
            }
        }
        public Vector3Json DefaultSurgeonLocation
        {
            get
            {
                return new Vector3Json(defaultSurgeonLocation.x, defaultSurgeonLocation.y, defaultSurgeonLocation.z);
            }
            set
            {
                defaultSurgeonLocation = new Vector3(value.x, value.y, value.z);
            }
        }
        #endregion
        /// <summary>
        /// Box test that every axis differs by at most 0.5 (inclusive). Example: key (-0.988, 0.01,
        /// 0.635) against (-0.6, 0.3, 0.9) gives differences 0.388, 0.29 and 0.265, so true. The
        /// default nurse center and left keys differ by 0.785 in x, so they cannot both match one
        /// point.
        /// </summary>
        public static bool closeEnough(Vector3 v1, Vector3 v2)
        {
            return (Math.Abs(v1.x - v2.x) <= 0.5 && Math.Abs(v1.y - v2.y) <= 0.5 && Math.Abs(v1.z - v2.z) <= 0.5);
        }
        #region getters

        /// <summary>
        /// Public fields that Newtonsoft serializes directly; the array getters below hand out
        /// copies, but code reading these fields gets the live arrays.
        /// </summary>
        public string[] teamCommunicationPrompts;
        public int[] possibleRAO;
        public int[] possibleCaud;
        public int[] possibleSID;
        public int[] possibleColli;
        public int[] possibleZoom;
        public string[] textBetweenPhases;
        public string[] titleOfPhases;
        public string patientHistory;
        public string preproceduralPlanning;
        public List<Tuple<UserInfo.UserAvatar, string>> possibleStaff;
        public UserInfo.UserGear[] correctGear;
        public int correctAvatarPlacement;
        public int correctTableShieldPlacement;
        public int correctCeilingShieldPlacement;
        public PhaseInfoForScoring[] correctPhaseInfo;
        /// <summary>
        /// These getters return the live dictionaries, not copies, so a caller that adds or removes
        /// entries changes later lookups for everyone using the shared instance.
        /// </summary>
        public Dictionary<Vector3, int> getSurgeonLocAsVector()
        {
            return surgeonLoc;
        }
        public Dictionary<Vector3, int> getTechnicianLocAsVector()
        {
            return technicianLoc;
        }
        public Dictionary<Vector3, int> getNurseLocAsVector()
        {
            return nurseLoc;
        }
        internal List<Tuple<UserInfo.UserAvatar, string>> getStaff()
        {
            return possibleStaff;
        }
        public Dictionary<Vector3, int> getTableShieldLocAsVector()
        {
            return tableShieldLoc;
        }
        public Dictionary<Vector3, int> getCeilingShieldLocAsVector()
        {
            return ceilingShieldLoc;
        }
        #region auto loc setters
        /// <summary>
        /// Reads the player's role from the UserInfo singleton and delegates to that role's lookup;
        /// returns -1 for any role other than the three handled.
        /// </summary>
        public int getAvatarLocation(Vector3 location)
        {
            switch(UserInfo.getInstance().getAvatar())
            {
                case UserInfo.UserAvatar.Nurse:
                    return getNurseLocation(location);
                case UserInfo.UserAvatar.Surgeon:
                    return getSurgeonLocation(location);
                case UserInfo.UserAvatar.Techinician:
                    return getTechnicianLocation(location);
            }
            return -1;
        }
        /// <summary>
        /// Linear scan that logs each key it checks and returns the slot of the first key within
        /// closeEnough range, or -1 with a warning. Example: (1.0, 0, 1.6) against the default key
        /// (1.082, 0.01, 1.569) differs by 0.082, 0.01 and 0.031, giving slot 1. If two keys were
        /// within range, enumeration order would decide.
        /// </summary>
        public int getTechnicianLocation(Vector3 location)
        {
            foreach (Vector3 key in technicianLoc.Keys)
            {
                Debug.Log("technician avatar location: " + key.ToString());
                if (closeEnough(key, location))
                {
                    return technicianLoc[key];
                }
            }
            Debug.LogWarning("bad avatar location: " + location.ToString());
            return -1;
        }

        /// <summary>
        /// Same scan and -1 fallback as getTechnicianLocation, over surgeonLoc.
        /// </summary>
        public int getSurgeonLocation(Vector3 location)
        {
            foreach (Vector3 key in surgeonLoc.Keys)
            {
                Debug.Log("surgeon avatar location: " + key.ToString());
                if (closeEnough(key, location))
                {
                    return surgeonLoc[key];
                }
            }
            Debug.LogWarning("bad avatar location: " + location.ToString());
            return -1;
        }

        /// <summary>
        /// Same scan and -1 fallback as getTechnicianLocation, over nurseLoc.
        /// </summary>
        public int getNurseLocation(Vector3 location)
        {
            foreach (Vector3 key in nurseLoc.Keys)
            {
                Debug.Log("nurse avatar location: " + key.ToString());
                if (closeEnough(key, location))
                {
                        return nurseLoc[key];
                }
            }
            Debug.LogWarning("bad avatar location: " + location.ToString());
            return -1;
        }
        /// <summary>
        /// Reverse lookup for the current role: returns the first key whose slot equals location.
        /// It returns Vector3.zero when no slot matches or the role is not one of the three, and a
        /// caller cannot tell that from a real position at the origin.
        /// </summary>
        public Vector3 getAvatarLocation(int location)
        {
            UserInfo.UserAvatar avatar = UserInfo.getInstance().getAvatar();
            if(avatar == UserInfo.UserAvatar.Nurse)
            {
                foreach (Vector3 key in nurseLoc.Keys)
                {
                    if (nurseLoc[key] == location)
                    {
                        return key;
                    }
                }
            }
            if (avatar == UserInfo.UserAvatar.Surgeon)
            {
                foreach (Vector3 key in surgeonLoc.Keys)
                {
                    if (surgeonLoc[key] == location)
                    {
                        return key;
                    }
                }
            }
            if (avatar == UserInfo.UserAvatar.Techinician)
            {
                foreach (Vector3 key in technicianLoc.Keys)
                {
                    if (technicianLoc[key] == location)
                    {
                        return key;
                    }
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Tolerance lookup like the avatar ones, returning the first matching slot or -1, without
        /// logging.
        /// </summary>
        public int getTableShieldLocation(Vector3 location)
        {
            foreach(Vector3 key in tableShieldLoc.Keys)
            {
                if(closeEnough(key, location))
                {
                    return tableShieldLoc[key];
                }
            }
            return -1;
        }

        /// <summary>
        /// Exact slot-to-position lookup; Vector3.zero when the slot is absent.
        /// </summary>
        public Vector3 getTableShieldLocation(int location)
        {
            foreach (Vector3 key in tableShieldLoc.Keys)
            {
                if (tableShieldLoc[key] == location)
                {
                    return key;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Tolerance lookup over ceilingShieldLoc; -1 when nothing lies within range.
        /// </summary>
        public int getCeilingShieldLocation(Vector3 location)
        {
            foreach (Vector3 key in ceilingShieldLoc.Keys)
            {
                if (closeEnough(key, location))
                {
                    return ceilingShieldLoc[key];
                }
            }
            return -1;
        }

        /// <summary>
        /// Exact slot-to-position lookup over ceilingShieldLoc; Vector3.zero when absent.
        /// </summary>
        public Vector3 getCeilingShieldLocation(int location)
        {
            foreach (Vector3 key in ceilingShieldLoc.Keys)
            {
                if (ceilingShieldLoc[key] == location)
                {
                    return key;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Finds the SID position whose stored value equals location, falling back to High when
        /// none does. With the defaults, 25 gives Low, while 0 and any unknown value both give
        /// High.
        /// </summary>
        public UserInfo.SIDPos getSID(int location)
        {
            foreach(UserInfo.SIDPos key in SIDLoc.Keys)
            {
                if(SIDLoc[key] == location)
                {
                    return key;
                }
            }
            return UserInfo.SIDPos.High;
        }

        /// <summary>
        /// Direct dictionary index, so a position missing from SIDLoc throws KeyNotFoundException
        /// instead of returning a fallback.
        /// </summary>
        public int getSID(UserInfo.SIDPos location)
        {
           
            return SIDLoc[location];
        }
        #endregion
        /// <summary>
        /// Array.Clone gives a shallow copy, so callers can reorder or overwrite the result without
        /// changing the shared arrays; a null field makes the call throw NullReferenceException.
        /// </summary>
        public string[] getAllPrompts()
        {
            return ((string[])teamCommunicationPrompts.Clone());
        }
        public int[] getPossibleRAO()
        {
            return (int[])possibleRAO.Clone();
        }
        public int[] getPossibleCaud()
        {
            return (int[])possibleCaud.Clone();
        }
        public int[] getPossibleZoom()
        {
            return (int[])possibleZoom.Clone();
        }
        public int[] getPossibleColli()
        {
            return (int[])possibleColli.Clone();
        }
        #endregion
        #region constructor and setter
        /// <summary>
        /// On the first call readFromJson is false, so a null instance is filled with defaults and
        /// the flag is then set. If SetInstance ran earlier, that instance is kept and only the
        /// flag changes. Later calls skip the block unless instance has been set back to null, in
        /// which case defaults are built again.
        /// </summary>
        public static GameData GetInstance()
        {
            if (!readFromJson || instance == null)
            {
                if (instance == null)
                {
                    GameData newInstance = new GameData();
                    newInstance.SetDefaultValues();
                    SetInstance(newInstance);
                    
                }
                readFromJson = true;
            }
           
            return instance;
        }
        /// <summary>
        /// Must be driven by a MonoBehaviour's StartCoroutine; the yield suspends until the WWW
        /// request completes. On error it logs and stops, leaving the current instance in place.
        /// Otherwise the body replaces the shared instance via SetInstanceFromJson.
        /// </summary>
        private static System.Collections.IEnumerator tryToReadFromServer()
        {
            WWW www = new WWW(pathToServer);
            yield return www; 
            if (www.error != null)
            {
                Debug.LogWarning("Retrieval of game data failed: " + www.error);
                yield break;
            }
            SetInstanceFromJson(JSON.Parse(www.text));
        }
        /// <summary>
        /// Any exception from reading or deserializing, such as a missing file or malformed JSON,
        /// is caught and logged, and the current instance stays as it was.
        /// </summary>
        public static void tryToReadFromFile()
        {
            try
            {
                string json = System.IO.File.ReadAllText(pathToFile);
                GameData gamedata = JsonConvert.DeserializeObject<GameData>(json);
                SetInstance(gamedata);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Reading the game data from " + pathToFile + " failed: " + e.Message);
            }
        }
        /// <summary>
        /// Replaces the shared instance without checks; passing null causes the next GetInstance
        /// call to rebuild the defaults.
        /// </summary>
        public static void SetInstance(GameData newInstance)
        {
            instance = newInstance;
        }
        /// <summary>
        /// Fills only the position tables and default locations. Text, settings, SIDLoc and scoring
        /// data stay null until SetDefaultValues or the populate methods run. The point (-0.203,
        /// 0.01, 1.471) appears in all three role tables under different slots.
        /// </summary>
        private GameData()
        {
            
            nurseLoc = new Dictionary<Vector3, int>
            {
                {new Vector3(-0.988f, 0.01f, 0.635f), 1},//Center
                {new Vector3(-0.203f,  0.01f, 1.471f), 0},//left
                {new Vector3(-1.044f, 0.01f, -2.66f), 2}//right
            };

            technicianLoc = new Dictionary<Vector3, int>
            {
                {new Vector3(-0.211f, 0.01f,-2.491f), 0},//left
                {new Vector3(1.082f, 0.01f, 1.569f), 1},//Center
                {new Vector3(-0.203f,  0.01f, 1.471f), 2}//right
            };

            surgeonLoc = new Dictionary<Vector3, int>
            {
                {new Vector3(-1.044f, 0.01f, -0.056f), 1},//Center
                {new Vector3(-0.203f,  0.01f, 1.471f), 0},//left
                {new Vector3(-1.044f, 0.01f, -2.66f), 2}//right
            };

            tableShieldLoc = new Dictionary<Vector3, int>
            {
                {new Vector3(-0.8f, 0.051f, 0.97f), 0},//left
                {new Vector3(-0.8f, 0.051f, -0.08f), 1},//Center
                {new Vector3(-0.8f, 0.051f, -1.15f), 2}//right
            };
            ceilingShieldLoc = new Dictionary<Vector3, int>
            {
                {new Vector3(-0.366f, 1.5513f, 1.2f), 0},//left
                {new Vector3(-0.366f, 1.5513f,  0.0163f), 1},//Center
                {new Vector3(-0.366f, 2.1f, 0.0163f), 2} //right

            };
            defaultNurseLocation = new Vector3(-0.988f, 0.01f, 0.635f);
            defaultTechnicianLocation = new Vector3(1.082f, 0.01f, 1.569f);
            defaultSurgeonLocation = new Vector3(-1.044f, 0.01f, -0.056f);
        }

        /// <summary>
        /// Built-in scenario content used when no other data has been loaded; the scoring entries
        /// below use values taken from the possible-setting arrays set here.
        /// </summary>
        private void SetDefaultValues()
        {
            // Values line up with possibleSID (0 and 25), so getSID turns a chosen SID value back
            // into its position.
            SIDLoc = new Dictionary<UserInfo.SIDPos, int>
            {
                {UserInfo.SIDPos.High, 0}, {UserInfo.SIDPos.Low, 25}, //cm
            };
            teamCommunicationPrompts = new string[]
            {
               "Is everyone protected?",
               "Please step back, we’re making an angiography",
               "Please shut down C-arm",
                
            };
            possibleRAO = new int[]
            {
                -30, 0, 30
            };
            possibleCaud = new int[]
            {
                -15, 0, 15                        
            };
            possibleSID = new int[]
            {
                0, 25//cm
            };
            possibleColli = new int[]
            {
                0, 20, 50, 80
            };
            possibleZoom = new int[]
            {
                0, 20, 40

            };
            possibleStaff = new List<Tuple<UserInfo.UserAvatar, string>>
            {
                new Tuple<UserInfo.UserAvatar, string>(UserInfo.UserAvatar.Nurse, "Scrub Nurse"),
                new Tuple<UserInfo.UserAvatar, string>(UserInfo.UserAvatar.Techinician, "Technician"),
                new Tuple<UserInfo.UserAvatar, string>(UserInfo.UserAvatar.Surgeon, "Surgeon")
            };
            // Four texts and four titles, index-aligned with the four entries of correctPhaseInfo.
            textBetweenPhases = new string[] {
                "This phase requires viewing the access ports and the placement of guiding tool and the endoprothesis",
                "This phase requires angiography for the deployment of the endoprothesis",
                "This phase requires the deployment of the contralateral limb",
                "This phase requires final angiographypost deployment"
            };
            titleOfPhases = new string[]{
                "Access and navigation",
                "Initial angiography",
                "Cannulation contralateral limb",
                "Control angiography"
            };

            patientHistory =
                "A 79-year-old Male\n"+
                "Weight: 75.2 kg\n"+
                "Height: 176 cm\n"+
                "Vital Signs: BP 189/90, HR 73 bpm, O2 Sat 99%\n"+
                "Risk Factors: Smoking, history of acute myocardial infarction.\n"+
                "Was referred to a pre-planned endovascular aneurysm repair (EVAR). ";

            preproceduralPlanning = 
                "Proximal landing zone - LAO 30\n"+
                "Right distal landing zone -main body - LAO 30\n"+
                "Left distal landing zone – contralateral limb -LAO 30, CRAN 15";
            
            correctGear = new UserInfo.UserGear[] {
                    UserInfo.UserGear.Skirt,
                    UserInfo.UserGear.LeadApron,
                    UserInfo.UserGear.ThyroidShield,
                    UserInfo.UserGear.ProtectEyewear,
                    UserInfo.UserGear.PersonalDosimeter,
                };

            // Slot 1 is the center entry in every default avatar and shield table;
            // getCorrect…Placement turns these indices back into positions.
            correctAvatarPlacement = 1;
            correctTableShieldPlacement = 1;
            correctCeilingShieldPlacement = 1;
            // One entry per phase. Prompt strings are copies of teamCommunicationPrompts text,
            // RAO, caudal, zoom and collimation values come from the possible arrays, and the
            // third phase has no expected prompt (null).
            correctPhaseInfo = new PhaseInfoForScoring[] {
                new PhaseInfoForScoring()
                {
                    shouldDoRoadmap = false,
                    correctPrompt = new string[]{ "Is everyone protected?"},
                    correctRAO = 0,
                    correctCaud = 0,
                    correctZoom = 0,
                    correctCollimation = 20,
                    correctQuality = UserInfo.Quality.Low,
                    correctSID = UserInfo.SIDPos.Low,
                    correctBed = 100
                },
                new PhaseInfoForScoring()
                {
                    shouldDoRoadmap = true,
                    correctPrompt = new string[]{ "Please step back, we’re making an angiography" },
                    correctRAO = -30,
                    correctCaud = 0,
                    correctZoom = 0,
                    correctCollimation = 20,
                    correctQuality = UserInfo.Quality.Low,
                    correctSID = UserInfo.SIDPos.Low,
                    correctBed = 100
                },
                new PhaseInfoForScoring()
                {
                    shouldDoRoadmap = false,
                    correctPrompt = null,
                    correctRAO = 0,
                    correctCaud = 0,
                    correctZoom = 20,
                    correctCollimation = 50,
                    correctQuality = UserInfo.Quality.Low,
                    correctSID = UserInfo.SIDPos.Low,
                    correctBed = 100
                },
                new PhaseInfoForScoring()
                {
                    shouldDoRoadmap = true,
                    correctPrompt = new string[]{ "Please step back, we’re making an angiography",
                                                  "Please shut down C-arm"},
                    correctRAO = -30,
                    correctCaud = -15,
                    correctZoom = 0,
                    correctCollimation = 0,
                    correctQuality = UserInfo.Quality.Low,
                    correctSID = UserInfo.SIDPos.Low,
                    correctBed = 0
                }

            };

        }
        #endregion
        #region getters
        /// <summary>
        /// Resolved against the current role's table, so the same index gives a different position
        /// per role; Vector3.zero if the slot is absent.
        /// </summary>
        internal Vector3 getCorrectAvatarPlacement()
        {
            return getAvatarLocation(correctAvatarPlacement);
        }

        internal Vector3 getCorrectTableShieldPlacement()
        {
            return getTableShieldLocation(correctTableShieldPlacement);
        }

        internal Vector3 getCorrectCeilingShieldPlacement()
        {
            return getCeilingShieldLocation(correctCeilingShieldPlacement);
        }

        internal Vector3 getDefaultNurseLocation()
        {
            return defaultNurseLocation;
        }

        internal Vector3 getDefaultTechLocation()
        {
            return defaultTechnicianLocation;
        }

        internal Vector3 getDefaultSurgeonLocation()
        {
            return defaultSurgeonLocation;
        }

        public static void setPathToFile(string newPath)
        {
            pathToFile = newPath;
        }
        /// <summary>
        /// Newtonsoft writes public fields and properties, so the private dictionaries leave as the
        /// Vector3Json pair arrays and default-location objects. The file is overwritten each time,
        /// and a null instance serializes as null.
        /// </summary>
        public static void saveToFile()
        {
            string output = JsonConvert.SerializeObject(instance, Formatting.Indented);

            File.WriteAllText(Path.Combine(Directory.GetCurrentDirectory(), pathToFile), output);
        }

        /// <summary>
        /// Builds a new object (constructor defaults first, then replaced by populateLocs) and
        /// publishes it only after every populate step returns. A parse exception part way, for
        /// example from Enum.Parse, leaves the previous shared instance untouched.
        /// </summary>
        public static void SetInstanceFromJson(JSONNode json) { 
            GameData gd = new GameData();
            populatePrimitives(json, gd);
            populatePhaseInfo(json["correctPhaseInfo"], gd);
            populateLocs(json, gd);
            populateDics(json, gd);
            populateStringArrays(json, gd);
            populateIntArrays(json, gd);
            SetInstance(gd);
        }

        /// <summary>
        /// Relies on SimpleJSON's implicit conversions from JSONNode to string, int and float. Each
        /// default location is an object with x, y and z members.
        /// </summary>
        private static void populatePrimitives(JSONNode json, GameData gd)
        {
            gd.patientHistory = json["patientHistory"];
            gd.preproceduralPlanning = json["preproceduralPlanning"];
            gd.correctAvatarPlacement = json["correctAvatarPlacement"];
            gd.correctCeilingShieldPlacement = json["correctCeilingShieldPlacement"];
            gd.correctTableShieldPlacement = json["correctTableShieldPlacement"];
            var jsonObj = json["DefaultNurseLocation"];
            gd.DefaultNurseLocation = new Vector3Json(jsonObj["x"], jsonObj["y"], jsonObj["z"]);
            jsonObj = json["DefaultSurgeonLocation"];
            gd.DefaultSurgeonLocation = new Vector3Json(jsonObj["x"], jsonObj["y"], jsonObj["z"]);
            jsonObj = json["DefaultTechnicianLocation"];
            gd.DefaultTechnicianLocation = new Vector3Json(jsonObj["x"], jsonObj["y"], jsonObj["z"]);
        }

        /// <summary>
        /// SIDLoc comes from a JSON object whose keys are SIDPos names, so an unknown name makes
        /// Enum.Parse throw ArgumentException. Each possibleStaff element is a two-item array of
        /// role name and display label.
        /// </summary>
        private static void populateDics(JSONNode json, GameData gd)
        {
            gd.SIDLoc = new Dictionary<UserInfo.SIDPos, int>();
            foreach (KeyValuePair<string, JSONNode> pair in json["SIDLoc"])
            {
                gd.SIDLoc.Add((UserInfo.SIDPos)Enum.Parse(typeof(UserInfo.SIDPos), pair.Key), (int)pair.Value);
            }
            gd.possibleStaff = new List<Tuple<UserInfo.UserAvatar, string>>();
            foreach (KeyValuePair<string, JSONNode> pair in json["possibleStaff"])
            {
                JSONNode tuple = pair.Value;
                gd.possibleStaff.Add(new Tuple<UserInfo.UserAvatar, string>((UserInfo.UserAvatar)Enum.Parse(typeof(UserInfo.UserAvatar), tuple[0].Value), tuple[1].Value));
            }
        }
        /// <summary>
        /// Each array is sized from the JSON array's Count and filled by index, keeping the file's
        /// order.
        /// </summary>
        private static void populateStringArrays(JSONNode json, GameData gd)
        {
            gd.teamCommunicationPrompts = new string[json["teamCommunicationPrompts"].Count];
            for (int i = 0; i < gd.teamCommunicationPrompts.Length; i++)
            {
                gd.teamCommunicationPrompts[i] = (string)json["teamCommunicationPrompts"][i];
            }
            gd.textBetweenPhases = new string[json["textBetweenPhases"].Count];
            for (int i = 0; i < gd.textBetweenPhases.Length; i++)
            {
                gd.textBetweenPhases[i] = (string)json["textBetweenPhases"][i];
            }
            gd.titleOfPhases = new string[json["titleOfPhases"].Count];
            for (int i = 0; i < gd.titleOfPhases.Length; i++)
            {
                gd.titleOfPhases[i] = (string)json["titleOfPhases"][i];
            }
        }
        /// <summary>
        /// correctGear items are read as text and parsed with Int32.Parse, so the file must hold
        /// numeric enum values; a name such as a gear label would throw FormatException.
        /// </summary>
        private static void populateIntArrays(JSONNode json, GameData gd)
        {
            gd.possibleRAO = new int[json["possibleRAO"].Count];
            for (int i = 0; i < gd.possibleRAO.Length; i++)
            {
                gd.possibleRAO[i] = (int)json["possibleRAO"][i];
            }
            gd.possibleCaud = new int[json["possibleCaud"].Count];
            for (int i = 0; i < gd.possibleCaud.Length; i++)
            {
                gd.possibleCaud[i] = (int)json["possibleCaud"][i];
            }
            gd.possibleSID = new int[json["possibleSID"].Count];
            for (int i = 0; i < gd.possibleSID.Length; i++)
            {
                gd.possibleSID[i] = (int)json["possibleSID"][i];
            }
            gd.possibleColli = new int[json["possibleColli"].Count];
            for (int i = 0; i < gd.possibleColli.Length; i++)
            {
                gd.possibleColli[i] = (int)json["possibleColli"][i];
            }
            gd.possibleZoom = new int[json["possibleZoom"].Count];
            for (int i = 0; i < gd.possibleZoom.Length; i++)
            {
                gd.possibleZoom[i] = (int)json["possibleZoom"][i];
            }
            gd.correctGear = new UserInfo.UserGear[json["correctGear"].Count];
            for (int i = 0; i < gd.correctGear.Length; i++)
            {
                gd.correctGear[i] = (UserInfo.UserGear)Int32.Parse((string)json["correctGear"][i]);
            }
        }
        /// <summary>
        /// Each location element is a two-item array: an {x, y, z} object and the slot index.
        /// Assigning through the array properties rebuilds the dictionaries, so a repeated position
        /// throws ArgumentException.
        /// </summary>
        private static void populateLocs(JSONNode json, GameData gd)
        {
            KeyValuePair<Vector3Json, int>[] nurseLocs = new KeyValuePair<Vector3Json, int>[json["NurseLoc"].Count];
            for (int i = 0; i < nurseLocs.Length; i++)
            {
                JSONNode jsonVector = json["NurseLoc"][i][0];
                Vector3Json v = new Vector3Json(jsonVector["x"], jsonVector["y"], jsonVector["z"]);
                nurseLocs[i] = new KeyValuePair<Vector3Json, int>(v, json["NurseLoc"][i][1]);
            }
            gd.NurseLoc = nurseLocs;
            KeyValuePair<Vector3Json, int>[] technicianLocs = new KeyValuePair<Vector3Json, int>[json["TechnicianLoc"].Count];
            for (int i = 0; i < technicianLocs.Length; i++)
            {
                JSONNode jsonVector = json["TechnicianLoc"][i][0];
                Vector3Json v = new Vector3Json(jsonVector["x"], jsonVector["y"], jsonVector["z"]);
                technicianLocs[i] = new KeyValuePair<Vector3Json, int>(v, json["TechnicianLoc"][i][1]);
            }
            gd.TechnicianLoc = technicianLocs;
            KeyValuePair<Vector3Json, int>[] surgeonLocs = new KeyValuePair<Vector3Json, int>[json["SurgeonLoc"].Count];
            for (int i = 0; i < surgeonLocs.Length; i++)
            {
                JSONNode jsonVector = json["SurgeonLoc"][i][0];
                Vector3Json v = new Vector3Json(jsonVector["x"], jsonVector["y"], jsonVector["z"]);
                surgeonLocs[i] = new KeyValuePair<Vector3Json, int>(v, json["SurgeonLoc"][i][1]);
            }
            gd.SurgeonLoc = surgeonLocs;
            KeyValuePair<Vector3Json, int>[] tableShieldLocs = new KeyValuePair<Vector3Json, int>[json["TableShieldLoc"].Count];
            for (int i = 0; i < tableShieldLocs.Length; i++)
            {
                JSONNode jsonVector = json["TableShieldLoc"][i][0];
                Vector3Json v = new Vector3Json(jsonVector["x"], jsonVector["y"], jsonVector["z"]);
                tableShieldLocs[i] = new KeyValuePair<Vector3Json, int>(v, json["TableShieldLoc"][i][1]);
            }
            gd.TableShieldLoc = tableShieldLocs;
            KeyValuePair<Vector3Json, int>[] ceilingShieldLocs = new KeyValuePair<Vector3Json, int>[json["CeilingShieldLoc"].Count];
            for (int i = 0; i < ceilingShieldLocs.Length; i++)
            {
                JSONNode jsonVector = json["CeilingShieldLoc"][i][0];
                Vector3Json v = new Vector3Json(jsonVector["x"], jsonVector["y"], jsonVector["z"]);
                ceilingShieldLocs[i] = new KeyValuePair<Vector3Json, int>(v, json["CeilingShieldLoc"][i][1]);
            }
            gd.CeilingShieldLoc = ceilingShieldLocs;
        }

        /// <summary>
        /// Receives the correctPhaseInfo array itself. correctQuality and correctSID are matched by
        /// enum name, while the numeric fields go through SimpleJSON's implicit int and bool
        /// conversions.
        /// </summary>
        private static void populatePhaseInfo(JSONNode json, GameData gd)
        {
            gd.correctPhaseInfo = new PhaseInfoForScoring[json.Count];
            for(int i = 0; i < gd.correctPhaseInfo.Length; i++)
            {
                PhaseInfoForScoring phaseInfo = new PhaseInfoForScoring();
                JSONNode jsonPhase = json[i];
                phaseInfo.shouldDoRoadmap = jsonPhase["shouldDoRoadmap"];
                phaseInfo.correctBed = jsonPhase["correctBed"];
                phaseInfo.correctCaud = jsonPhase["correctCaud"];
                phaseInfo.correctCollimation = jsonPhase["correctCollimation"];
                phaseInfo.correctPrompt = new string[jsonPhase["correctPrompt"].Count];
                for(int j = 0; j < phaseInfo.correctPrompt.Length; j++)
                {
                    phaseInfo.correctPrompt[j] = jsonPhase["correctPrompt"][j];
                }
                phaseInfo.correctQuality = (UserInfo.Quality)Enum.Parse(typeof(UserInfo.Quality), (string)jsonPhase["correctQuality"]);
                phaseInfo.correctRAO = jsonPhase["correctRAO"];
                phaseInfo.correctSID = (UserInfo.SIDPos)Enum.Parse(typeof(UserInfo.SIDPos), (string)jsonPhase["correctSID"]);
                phaseInfo.correctZoom = jsonPhase["correctZoom"];
                gd.correctPhaseInfo[i] = phaseInfo;
            }
        }
        #endregion
    }
}
