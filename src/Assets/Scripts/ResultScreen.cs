/*
 * Fills the end-of-game results screen from the current user's Score: a total percentage, a gear
 * tab, a placement tab, and one tab per remaining phase. Awake checks the phase tab template,
 * wires each tab's Toggle to show its own table, reads the score through GetDataFromScore, then
 * clones the phase tab once per phase. Score.phaseScores is indexed with gear at 0, placement at 1
 * and the phases from 2 on. Start can then post the total score to the server once Awake has built
 * the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts;
using sharpPDF;
using sharpPDF.Enumerators;

public class ResultScreen : MonoBehaviour {

    [Header("Score Colors")]
    public Color successColor;
    public Color failColor;

    [Header("Database")]
    public bool SendToDatabase;

    [Header("Tabs")]
    public GameObject gearTab;
    public GameObject placementTab;
    public GameObject phaseTab;

    [Header("Tables")]
    public GameObject gearTable;
    public GameObject placementTable;
    public GameObject phaseTable;

    [Space]
    public Text totalScoreIndicator;

    [Header("Gear Table Indicator")]
    public GameObject gearLine;

    [Header("Placement Table Indicators")]
    public SuccessIndicator avatarPlacement;
    public SuccessIndicator tableShieldPlacement;
    public SuccessIndicator cielingShieldPlacement;

	[Header("Phase Table Indicators")]
	public SuccessIndicator roadmap;
	public SuccessIndicator commPrompts;
	public SuccessIndicator rao_lao;
	public SuccessIndicator cran_caud;
	public SuccessIndicator zoom;
	public SuccessIndicator collimation;
	public SuccessIndicator quality;
	public SuccessIndicator sid;
	public SuccessIndicator bedHeight;

    /// <summary>
    /// Number of phase entries left after the gear and placement entries; it sizes every per-phase
    /// array below.
    /// </summary>
    private int numOfPhases;
    private Text gearTabPercentage;
    private Text placementTabPercentage;
    private Text[] phaseTabPercentages;
    private int[] phaseTabScores;
    /// <summary>
    /// One flag per phase for each criterion, true when that phase's value for the element is above
    /// successThreshold; UpdateScoreBoard reads them by tab index.
    /// </summary>
    private bool[] commScores;
    private bool[] qualityScores;
    private bool[] sidScores;
    private bool[] bedScores;
    private bool[] collScores;
    private bool[] zoomScores;
    private bool[] rmScores;
    private bool[] rao_laoScores;
    private bool[] cran_caudScores;

    //Change the user constraintSuccess threshold in order for him to complete the mission

    private int successThreshold = 0;

    /// <summary>
    /// Start runs after Awake, so the screen is already filled when the score is sent; the
    /// coroutine runs on this component and ends if it is disabled or destroyed.
    /// </summary>
    void Start() {
        successThreshold = 0;
        if(SendToDatabase == true)
        {
            DatabaseCommunication database = new DatabaseCommunication();
            StartCoroutine (database.SendScoreToServer((int)UserInfo.getInstance().GetScore().TotalGameScore));
        }
    }
    void Awake() {
        // Setup stops on an invalid phase tab template, since the loop below reads texts[1] and
        // the Toggle of every clone.
        if (!CheckPhaseLineGO()) {
            Debug.LogError("One of the tabs is illegal, all tabs  should have Toggle component AND exactly two Text components in children");
            return;
        }
        // The second Text under a tab holds its percentage and the first its title; this must be
        // set before GetDataFromScore writes to it.
        gearTabPercentage = gearTab.GetComponentsInChildren<Text>()[1];
        Toggle gearToggle = gearTab.GetComponent<Toggle>();
        gearToggle.onValueChanged.AddListener(delegate (bool a) {
            if (gearToggle.isOn) {
                ShowGearTable();
            }
        });
        placementTabPercentage = placementTab.GetComponentsInChildren<Text>()[1];
        Toggle placementToggle = placementTab.GetComponent<Toggle>();
        placementToggle.onValueChanged.AddListener(delegate (bool a) {
            if (placementToggle.isOn) {
                ShowPlacementTable();
            }
        });
        // Must run before the loop, because it sets numOfPhases and phaseTabScores.
        GetDataFromScore(UserInfo.getInstance().GetScore());
        Text[] texts;
        phaseTabPercentages = new Text[numOfPhases];
        Transform phaseHolder = phaseTab.transform.parent;

        for (int i = 0; i < numOfPhases; i++) {
            // The existing phaseTab serves as the first phase's tab; later phases get clones
            // placed under the same parent.
            GameObject tab = i == 0 ? phaseTab : Instantiate(phaseTab, phaseHolder);
            texts = tab.GetComponentsInChildren<Text>();
            texts[0].text = "Phase " + (i + 1);
            phaseTabPercentages[i] = texts[1];
            Toggle tabToggle = tab.GetComponent<Toggle>();
            // Copies i into a per-iteration local so each listener keeps its own phase index; a
            // for loop's variable is shared by every lambda that captures it.
            int index = i;
            tabToggle.onValueChanged.AddListener(delegate (bool a) {
                if (tabToggle.isOn) {
                    UpdateScoreBoard(index);
                    ShowPhaseTable();
                }
            });
            phaseTabPercentages[i].text = phaseTabScores[i] + "%";
        }
        // Turns the gear tab on so the gear table is the first one shown when the toggle raises
        // its change event.
        gearToggle.isOn = true;
    }

    private void ShowGearTable() {
        gearTable.SetActive(true);
        placementTable.SetActive(false);
        phaseTable.SetActive(false);
    }

    private void ShowPlacementTable() {
        placementTable.SetActive(true);
        gearTable.SetActive(false);
        phaseTable.SetActive(false);
    }

    private void ShowPhaseTable() {
        phaseTable.SetActive(true);
        gearTable.SetActive(false);
        placementTable.SetActive(false);
    }

    /// <summary>
    /// Sets the nine phase indicators from the flags stored for phase i; the third phase tab, for
    /// example, passes i = 2 and reads element 2 of each array.
    /// </summary>
    private void UpdateScoreBoard(int i) {
        commPrompts.SetIndicator(commScores[i]);
        quality.SetIndicator(qualityScores[i]);
        sid.SetIndicator(sidScores[i]);
        bedHeight.SetIndicator(bedScores[i]);
        collimation.SetIndicator(collScores[i]);
        zoom.SetIndicator(zoomScores[i]);
        roadmap.SetIndicator(rmScores[i]);
        rao_lao.SetIndicator(rao_laoScores[i]);
        cran_caud.SetIndicator(cran_caudScores[i]);
    }

    /// <summary>
    /// Percentages are rounded up and capped at 100, so 79.2 shows as 80% and 104 as 100%.
    /// TryGetValue leaves temp at 0 when a key is missing, and 0 is not above a successThreshold of
    /// 0, so a missing element counts as failed.
    /// </summary>
    private void GetDataFromScore(Score score) {
        float temp;
        int gearOffset = 2;
        totalScoreIndicator.text = Math.Min(100, Math.Ceiling(score.TotalGameScore)) + "%";
        // The colour uses the unrounded total, so 79.5 shows as 80% but is still coloured as a
        // failure.
        totalScoreIndicator.color = (score.TotalGameScore >= 80) ? successColor : failColor;

        // With five entries in phaseScores, for example, two belong to gear and placement, leaving
        // three phase tabs.
        numOfPhases = score.phaseScores.Length - gearOffset;

        score.phaseScores[0].TryGetValue(Score.ElementNames.TotalTabScore, out temp);
        gearTabPercentage.text = Math.Min(100, Math.Ceiling(temp)) + "%";
        score.phaseScores[1].TryGetValue(Score.ElementNames.TotalTabScore, out temp);
        Debug.Log("=============   " + temp);
        placementTabPercentage.text = Math.Min(100, Math.Ceiling(temp)) + "%";
        phaseTabScores = new int[numOfPhases];
        for (int i = 0; i < numOfPhases; i++) {
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.TotalTabScore, out temp);
            phaseTabScores[i] = (int)Math.Min(100, Math.Ceiling(temp));
        }

        // The keys are copied to a list before iterating. Gear entries whose value is -1 are
        // skipped, as is the tab total; each other entry gets a cloned row labelled with its
        // spaced-out name and a pass or fail indicator.
        foreach (Score.ElementNames e in new List<Score.ElementNames>(score.phaseScores[0].Keys)) {
            if (score.phaseScores[0][e] != -1 && e != Score.ElementNames.TotalTabScore) {
                GameObject line = Instantiate(gearLine, gearLine.transform.parent);
                line.GetComponentInChildren<Text>().text = Score.AddSpaces(e.ToString());
                line.GetComponentInChildren<SuccessIndicator>().SetIndicator(score.phaseScores[0][e] > successThreshold);
            }
        }
        // Hides the template row after cloning, so only the generated rows are visible.
        gearLine.gameObject.SetActive(false);

        // The three placement indicators read entry 1; each passes when its value is above
        // successThreshold.
        score.phaseScores[1].TryGetValue(Score.ElementNames.AvatarPlacement, out temp);
        avatarPlacement.SetIndicator(temp > successThreshold);
        score.phaseScores[1].TryGetValue(Score.ElementNames.TableShieldPlacement, out temp);
        tableShieldPlacement.SetIndicator(temp > successThreshold);
        score.phaseScores[1].TryGetValue(Score.ElementNames.CielingShieldPlacement, out temp);
        cielingShieldPlacement.SetIndicator(temp > successThreshold);

        commScores = new bool[numOfPhases];
        qualityScores = new bool[numOfPhases];
        sidScores = new bool[numOfPhases];
        bedScores = new bool[numOfPhases];
        collScores = new bool[numOfPhases];
        zoomScores = new bool[numOfPhases];
        rmScores = new bool[numOfPhases];
        rao_laoScores = new bool[numOfPhases];
        cran_caudScores = new bool[numOfPhases];

        // Phase i reads entry i + 2, skipping gear and placement. The rao_lao flags come from the
        // RAO key alone and the cran_caud flags from the Caud key alone.
        for (int i = 0; i < numOfPhases; i++) {

            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.CommPrompts, out temp);
            commScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.Quality, out temp);
            qualityScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.SID, out temp);
            sidScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.BedHeight, out temp);
            bedScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.Collimation, out temp);
            collScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.Zoom, out temp);
            zoomScores[i] = temp > successThreshold;
            score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.Roadmap, out temp);
            rmScores[i] = temp > successThreshold;

			score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.RAO, out temp);
			rao_laoScores[i] = temp > successThreshold;

			score.phaseScores[i + gearOffset].TryGetValue(Score.ElementNames.Caud, out temp);
			cran_caudScores[i] = temp > successThreshold;
			
		}
    }


    /// <summary>
    /// Both checks always run, so every problem with the template is logged before false is
    /// returned.
    /// </summary>
    private bool CheckPhaseLineGO() {
        bool valid = true;
        if (phaseTab.GetComponent<Toggle>() == null) {
            Debug.LogError("phaseLine should have a Toggle component!");
            valid = false;
        }

        Text[] texts = phaseTab.GetComponentsInChildren<Text>();
        if (texts == null || texts.Length != 2) {
            Debug.LogError("phaseLine should have exactly 2 Text components in children");
            valid = false;
        }
        return valid;
    }
}
