using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// class for holding correct answers for beginning of each procedure phase
    /// </summary>
    public class PhaseInfoForScoring
    {
        public bool shouldDoRoadmap;
        /// <summary>
        /// Null for a phase with no required prompt; loading from JSON yields an empty array
        /// instead.
        /// </summary>
        public string[] correctPrompt;
        public int correctRAO;
        public int correctCaud;  
        public int correctZoom;
        public int correctCollimation;
        public UserInfo.Quality correctQuality;
        public UserInfo.SIDPos correctSID;
        public int correctBed;
    }
}
