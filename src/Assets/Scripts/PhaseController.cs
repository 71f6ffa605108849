/*
 * Moves the game from one gameplay phase to the next by switching the active screen and refreshing
 * the phase texts from the shared game data. Titles and instructions are read once in Start, and
 * currentPhase counts from 1, so each array access subtracts one. When a phase ends, the last
 * phase leads to the results screen. Any other phase first tries to prepare its post-phase
 * procedure video: it is shown if preparation succeeded, otherwise the game goes straight to the
 * instruction screen, and then the counter advances. The video handler's end event moves from the
 * procedure screen to the instruction screen.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class PhaseController : MonoBehaviour
{
    [Header("Key Screens")]
    public GameObject instructionScreen;
    public GameObject gameplayScreen;
    public GameObject procedureScreen;
    public GameObject resultsScreen;

    [Header("Text Indicators")]
    public Text phaseTitle;
    public Text phaseInstruction;
    public Text gameplayTitle;

    [Header("Procedure Video")]
    public ProcedureVideoHandler videoHandler;
    public GameObject backToVideoButton;

    private GameData gd;
    private int numberOfPhases;
    private int currentPhase;
    private string[] titles;
    private string[] instructions;

    private UIManager uiManager;

    private void Start()
    {
        gd = GameData.GetInstance();
        uiManager = GetComponent<UIManager>();

        titles = gd.titleOfPhases;
        instructions = gd.textBetweenPhases;
        // The phase count comes from titles alone, while instructions is indexed by the same
        // phase, so it needs at least as many entries.
        numberOfPhases = titles.Length;
        currentPhase = 1;

        UpdateTexts();

        videoHandler.videoEndedEvent += () => AutomaticallyMoveScreen();
    }

    private void UpdateTexts()
    {
        // For example, currentPhase 2 reads titles[1] and shows "<title> [Phase 2]".
        phaseTitle.text = titles[currentPhase-1]+" [Phase "+currentPhase+"]";
        phaseInstruction.text = instructions[currentPhase-1];
        gameplayTitle.text = "Phase "+ currentPhase.ToString()+": C-arm Positioning and Fluoroscopy Control";
    }

    public void EndPhase()
    {
        gameplayScreen.SetActive(false);

        if(currentPhase == numberOfPhases)
        {
            uiManager.EndPhase();
            resultsScreen.SetActive(true);
        }
        else
        {
            // The video is chosen by the phase that just finished, before currentPhase is
            // incremented below.
            if(videoHandler.PrepareProcedureVideo(currentPhase))
            {
                backToVideoButton.SetActive(true);
                procedureScreen.SetActive(true);
                videoHandler.PlayProcedureVideo();
            }
            else
            {
                backToVideoButton.SetActive(false);
                instructionScreen.SetActive(true);
            }

            // The texts are refreshed after the increment so the instruction screen describes the
            // coming phase.
            uiManager.EndPhase();
            currentPhase++;
            UpdateTexts();
        }
        
    }

    private void AutomaticallyMoveScreen()
    {
        procedureScreen.SetActive(false);
        instructionScreen.SetActive(true);
    }
}
