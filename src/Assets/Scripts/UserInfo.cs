/*
 * Keeps the state of one game in a single shared instance, created on the first getInstance call:
 * the avatar's gender and role, the gear, three placement indexes and a record of each phase. The
 * phase arrays are sized from GameData's correctPhaseInfo when reset runs, so reset has to follow
 * any change in GameData's phase count. While the game runs, scene code calls the update methods.
 * endPhase ends each phase by saving the machine, bed and image settings and moving the phase
 * counter on. GetScore then compares everything with GameData's correct values and returns a
 * filled Score with its totals calculated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// class for holding the player's game: the chosen gender, role and gear, the placements,
    /// and what was done in each phase of the procedure
    /// </summary>
    public class UserInfo
    {
        public enum UserAvatar
        {
            Nurse,
            Techinician,
            Surgeon
        }

        public enum UserGear
        {
            ProtectGloves,
            RubberGloves,
            ThyroidShield,
            Skirt,
            ProtectCap,
            Helmet,
            GasMask,
            Boots,
            PersonalDosimeter,
            BigDosimeter,
            LeadApron,
            HazmatSuit,
            CookingApron,
            GonadShield,
            ProtectEyewear,
            SunGlasses
        }

        public enum SIDPos
        {
            High,
            Low
        }

        public enum Quality
        {
            Low,
            High
        }

        /// <summary>
        /// Created and reset by getInstance on its first call, then returned to every later caller.
        /// </summary>
        private static UserInfo instance = null;

        private bool isMale;
        private UserAvatar avatar;
        private List<UserGear> gear;
        /// <summary>
        /// Snapshot made by DoneGear; GetScore reads only this list, so gear changed after DoneGear
        /// is not scored, and without DoneGear all gear counts as not worn.
        /// </summary>
        private List<UserGear> finalGear;
        /// <summary>
        /// The three locations hold -1 until placed; GetScore compares them with GameData's correct
        /// placement, so a location never placed scores 0 unless the correct value is also -1.
        /// </summary>
        private int avatarLocation;
        private int tableShieldLocation;
        private int ceilingShieldLocation;

        /// <summary>
        /// Set through setMachine and setBed, or looked up in the scene by the first endPhase that
        /// finds them null; reset clears both.
        /// </summary>
        private MachineControl machine;
        private BedControl bed;

        // what was done in each phase, from phase 1
        private int phase;
        /// <summary>
        /// Phase n is stored at index n - 1. After the last endPhase the phase counter is one past
        /// the array length, and the guards below use that to stop recording.
        /// </summary>
        private PhaseInfo[] phaseInfos;
        private int[] roadmaps;
        /// <summary>
        /// Starts true for each phase and can only turn false until the next reset.
        /// </summary>
        private bool[] promptsInOrder;
        private bool[] promptsDone;
        private int[] rao;
        private int[] caud;
        private int[] zoom;
        private int[] collimation;
        private Quality[] quality;
        private SIDPos[] sid;
        private int[] bedHeight;

        /// <summary>
        /// The first call runs reset, which reads GameData.GetInstance(), so GameData must be ready
        /// before UserInfo is first used.
        /// </summary>
        public static UserInfo getInstance()
        {
            if (instance == null)
            {
                instance = new UserInfo();
                instance.reset();
            }
            return instance;
        }

        // a new game on the current GameData
        public void reset()
        {
            isMale = true;
            avatar = UserAvatar.Nurse;
            gear = new List<UserGear>();
            finalGear = new List<UserGear>();
            avatarLocation = -1;
            tableShieldLocation = -1;
            ceilingShieldLocation = -1;
            machine = null;
            bed = null;

            // PhaseInfo numbers start at 1 to match phase, while the arrays start at 0.
            phase = 1;
            int numOfPhases = getNumOfPhases();
            phaseInfos = new PhaseInfo[numOfPhases];
            for (int i = 0; i < numOfPhases; i++)
            {
                phaseInfos[i] = new PhaseInfo(i + 1);
            }
            roadmaps = new int[numOfPhases];
            promptsInOrder = new bool[numOfPhases];
            promptsDone = new bool[numOfPhases];
            // A phase's prompts count as in order until a wrong one arrives, so each flag starts
            // true.
            for (int i = 0; i < numOfPhases; i++)
            {
                promptsInOrder[i] = true;
            }
            rao = new int[numOfPhases];
            caud = new int[numOfPhases];
            zoom = new int[numOfPhases];
            collimation = new int[numOfPhases];
            quality = new Quality[numOfPhases];
            sid = new SIDPos[numOfPhases];
            bedHeight = new int[numOfPhases];
        }

        internal List<Tuple<UserAvatar, string>> getStaff()
        {
            return GameData.GetInstance().getStaff();
        }

        public bool getGender()
        {
            return isMale;
        }

        public void updateGender(bool isMale)
        {
            this.isMale = isMale;
        }

        public UserAvatar getAvatar()
        {
            return avatar;
        }

        public void setAvatar(UserAvatar avatar)
        {
            this.avatar = avatar;
        }

        /// <summary>
        /// Removing first and then adding keeps each item in the list at most once; removing an
        /// item that is not there leaves the list unchanged.
        /// </summary>
        public void UpdateGear(UserGear item, bool isWorn)
        {
            gear.Remove(item);
            if (isWorn)
            {
                gear.Add(item);
            }
        }

        public List<UserGear> getGear()
        {
            // A copy, so callers cannot change the player's gear through the returned list.
            return new List<UserGear>(gear);
        }

        // the gear choice is final
        public void DoneGear()
        {
            finalGear = new List<UserGear>(gear);
        }

        public void updateAvatarLocation(Vector3 location)
        {
            // GameData turns the world position into the placement index that GetScore compares.
            avatarLocation = GameData.GetInstance().getAvatarLocation(location);
        }

        public int getAvatarLocation()
        {
            return avatarLocation;
        }

        public void updateTableShieldLoc(Vector3 location)
        {
            tableShieldLocation = GameData.GetInstance().getTableShieldLocation(location);
        }

        public int getTableShieldLocation()
        {
            return tableShieldLocation;
        }

        public void updateCeilingShieldLoc(Vector3 location)
        {
            ceilingShieldLocation = GameData.GetInstance().getCeilingShieldLocation(location);
        }

        public int getCeilingShieldLocation()
        {
            return ceilingShieldLocation;
        }

        public void setMachine(MachineControl machine)
        {
            this.machine = machine;
        }

        public void setBed(BedControl bed)
        {
            this.bed = bed;
        }

        public int getPhase()
        {
            return phase;
        }

        public int getNumOfPhases()
        {
            return GameData.GetInstance().correctPhaseInfo.Length;
        }

        public void IncRoadmaps()
        {
            // Roadmaps used after the last phase ended are ignored. GetScore only checks whether
            // the count is above zero.
            if (phase <= phaseInfos.Length)
            {
                roadmaps[phase - 1]++;
            }
        }

        // the prompts count when they come in the order of the phase's correct prompts
        public void updatePrompts(string prompt)
        {
            if (phase <= phaseInfos.Length)
            {
                PhaseInfo info = phaseInfos[phase - 1];
                info.addPrompt();
                // A single prompt that differs from the expected one marks the whole phase out of
                // order; addPrompt is called on the same PhaseInfo before the expected prompt is
                // read.
                if (prompt != info.getNextCorrectPrompt())
                {
                    promptsInOrder[phase - 1] = false;
                }
            }
        }

        // records the settings that the phase ended with and moves to the next phase
        public void endPhase()
        {
            // Once every phase has ended, further calls do nothing, so the saved settings of the
            // last phase stay as they are.
            if (phase > phaseInfos.Length)
            {
                return;
            }
            // The scene lookups return null when no such object exists, so a MachineControl and a
            // BedControl must be in the scene when a phase ends.
            if (machine == null)
            {
                machine = UnityEngine.Object.FindObjectOfType<MachineControl>();
            }
            if (bed == null)
            {
                bed = UnityEngine.Object.FindObjectOfType<BedControl>();
            }
            int i = phase - 1;
            // The prompts count as done only if none came out of order and getNextCorrectPrompt
            // returns null when the phase ends.
            promptsDone[i] = promptsInOrder[i] && phaseInfos[i].getNextCorrectPrompt() == null;
            // LAO and RAO are added into one value, and CRAN and CAUD likewise, and each sum is
            // compared with a single correct value in GetScore.
            rao[i] = machine.getLAO() + machine.getRAO();
            caud[i] = machine.getCran() + machine.getCaud();
            sid[i] = GameData.GetInstance().getSID(machine.GetPlatePosition());
            bedHeight[i] = bed.GetBedPosition();
            // Math.Round rounds halves to the even number, so 2.5 is saved as 2 and 3.5 as 4.
            collimation[i] = (int)Math.Round(Fluoroscopy.GetXCollimation());
            zoom[i] = (int)Math.Round(Fluoroscopy.GetZoom());
            // A quality of exactly 0.5 counts as High.
            quality[i] = Pixelator.GetQuality() >= 0.5f ? Quality.High : Quality.Low;
            // The counter moves on only after the settings are saved, so index i above is the
            // phase that just ended.
            phase++;
        }

        public Score GetScore()
        {
            GameData gd = GameData.GetInstance();
            // Sized from phaseInfos, giving phaseInfos.Length + 2 tabs: gear, placement and one
            // per phase.
            Score score = new Score(phaseInfos.Length);

            List<UserGear> correctGear = new List<UserGear>(gd.correctGear);
            foreach (UserGear item in Enum.GetValues(typeof(UserGear)))
            {
                bool isWorn = finalGear.Contains(item);
                bool isRequired = correctGear.Contains(item);
                // Works only because every UserGear name also exists in Score.ElementNames; a
                // missing name would make Enum.Parse throw ArgumentException.
                Score.ElementNames element = (Score.ElementNames)Enum.Parse(typeof(Score.ElementNames), item.ToString());
                // Worn and required gives 1, exactly one of the two gives 0, and neither gives -1
                // so that gear rightly left off does not count. Example: required {LeadApron,
                // ThyroidShield} and worn {LeadApron, Helmet} give 1, 0, 0 and -1 for the rest,
                // and the tab scores 1 / 3 = 33.3, rounded up to 34.
                score.phaseScores[0][element] = (isWorn && isRequired) ? 1 : (isWorn || isRequired) ? 0 : -1;
            }

            score.SetElement(1, Score.ElementNames.AvatarPlacement, avatarLocation == gd.correctAvatarPlacement);
            score.SetElement(1, Score.ElementNames.TableShieldPlacement, tableShieldLocation == gd.correctTableShieldPlacement);
            score.SetElement(1, Score.ElementNames.CielingShieldPlacement, ceilingShieldLocation == gd.correctCeilingShieldPlacement);

            for (int i = 0; i < phaseInfos.Length; i++)
            {
                PhaseInfo info = phaseInfos[i];
                // Phases at indexes below phase - 1 have ended. While phase is 3, indexes 0 and 1
                // are scored and later phases score 0 on every element.
                bool isEnded = i < phase - 1;
                int tab = i + 2;
                // Because == binds tighter than &&, the roadmap is right when the phase has ended
                // and its use of any roadmap matches ShouldDoRoadmap; how many were used beyond
                // one makes no difference.
                score.SetElement(tab, Score.ElementNames.Roadmap, isEnded && (roadmaps[i] > 0) == info.ShouldDoRoadmap());
                score.SetElement(tab, Score.ElementNames.CommPrompts, isEnded && promptsDone[i]);
                score.SetElement(tab, Score.ElementNames.RAO, isEnded && rao[i] == info.getCorrectRAO());
                score.SetElement(tab, Score.ElementNames.Caud, isEnded && caud[i] == info.getCorrectCaud());
                score.SetElement(tab, Score.ElementNames.Zoom, isEnded && zoom[i] == info.getCorrectZoom());
                score.SetElement(tab, Score.ElementNames.Collimation, isEnded && collimation[i] == info.getCorrectCollimation());
                score.SetElement(tab, Score.ElementNames.Quality, isEnded && quality[i] == info.getCorrectQuality());
                score.SetElement(tab, Score.ElementNames.SID, isEnded && sid[i] == info.getCorrectSID());
                score.SetElement(tab, Score.ElementNames.BedHeight, isEnded && bedHeight[i] == info.getCorrectBed());
            }

            // Totals are calculated here, so every tab of the returned Score already holds
            // TotalTabScore.
            score.CalculateTotals();
            return score;
        }
    }
}
