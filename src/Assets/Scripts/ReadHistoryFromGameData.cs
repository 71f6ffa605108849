/*
 * Fills two text fields with the patient history and the pre-procedure planning text from the
 * shared game data, once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class ReadHistoryFromGameData : MonoBehaviour
{
    public Text patientHistory;
    public Text preprocedurePlanning;

    private void Start() {
        GameData gd = GameData.GetInstance();

        patientHistory.text = gd.patientHistory;
        preprocedurePlanning.text = gd.preproceduralPlanning;
    }
}
