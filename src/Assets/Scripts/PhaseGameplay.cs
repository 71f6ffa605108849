/*
 * Wires the gameplay property controls so that any change to a toggle, a dropdown or a
 * property-panel button wakes the simulated machine from its shutdown look, closes pop-ups, steps
 * the operation room forward and returns the fluoroscopy view to live. Start first links the angle
 * toggle groups so that choosing one side resets the opposite one. It then registers these
 * listeners on every toggle and dropdown under this object and on every button in the property
 * container. While the fluoroscopy handler plays a video, all collected controls are made
 * non-interactive, and they are restored when it ends. ResetAll puts each property back on its
 * first option and repeats the same wake-up sequence.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class PhaseGameplay : MonoBehaviour
{
    [Header("Properties")]
    public Transform propertiesContainer;
    public ToggleGroup lao;
    public ToggleGroup rao;
    public ToggleGroup cran;
    public ToggleGroup caud;
    public CollimationHandler collimationProperty;

    [Header("Shutdown Objects")]
    public GameObject blackScreen;
    public GameObject shutDownText;
    public GameObject monitorCanvas;
    public Button roadmapButton;
    public Button carmOffButton;

    [Header("Fluoroscopy")]
    public FluoroImageHandler fluoro;

    [Header("Stepping Back")]
    public OperationRoom opRoom;
    public Button stepBackButton;

    [Header("Pop-Ups")]
    public GameObject commPrompt;
    public GameObject patientFile;

    private Button[] allButtons;
    private Toggle[] allToggles;
    private Dropdown[] allDropdowns;

    private void Start() 
    {
        //make sure opposite direction maintains positive
        ManageLAOCRANConstraints();

        //hook up all properties to apply adjustments method
        allToggles = GetComponentsInChildren<Toggle>();
        // These cached arrays are what SetAllInteractable walks, so it depends on Start having run
        // first.
        allDropdowns = GetComponentsInChildren<Dropdown>();
        allButtons = GetComponentsInChildren<Button>();

        foreach(Toggle p in allToggles)
        {
            p.onValueChanged.AddListener((a) => {
                TurnOnMachine();
                DisablePopUps();
                StepForwardAndEnableButton();
                fluoro.ReturnToLiveFluoro();
            });
        }

        foreach(Dropdown p in allDropdowns)
        {
            p.onValueChanged.AddListener((a) => {
                TurnOnMachine();
                DisablePopUps();
                StepForwardAndEnableButton();
                fluoro.ReturnToLiveFluoro();
            });
        }

        // Only buttons under propertiesContainer get the full sequence; other buttons in
        // allButtons are only switched on and off by SetAllInteractable.
        foreach(Button b in propertiesContainer.GetComponentsInChildren<Button>())
        {
            b.onClick.AddListener(() => {
                TurnOnMachine();
                DisablePopUps();
                StepForwardAndEnableButton();
                fluoro.ReturnToLiveFluoro();
            });
        }

        // The roadmap button only turns the machine on, without stepping forward or returning to
        // live fluoroscopy.
        roadmapButton.onClick.AddListener(() => TurnOnMachine());

        fluoro.videoStartedEvent += () => SetAllInteractable(false);
        fluoro.videoEndedEvent += () => {
            SetAllInteractable(true);
            StepForwardAndEnableButton();
        };
    }

    /// <summary>
    /// All four toggle arrays are read at the same index i, so the groups need matching toggle
    /// counts, with the LAO/RAO and CRAN/CAUD pairs in the same order.
    /// </summary>
    private void ManageLAOCRANConstraints()
    {
        //handle laorao
        Toggle[] laoToggles = lao.GetComponentsInChildren<Toggle>();
        Toggle[] raoToggles = rao.GetComponentsInChildren<Toggle>();
        Toggle[] cranToggles = cran.GetComponentsInChildren<Toggle>();
        Toggle[] caudToggles = caud.GetComponentsInChildren<Toggle>();

        for(int i = 0; i < laoToggles.Length; i++)
        {
             // SetIsOnWithoutNotify does not raise the opposite toggle's own listeners, so the two
             // sides do not trigger each other back and forth.
             laoToggles[i].onValueChanged.AddListener((a) => raoToggles[0].SetIsOnWithoutNotify(true));
             raoToggles[i].onValueChanged.AddListener((a) => laoToggles[0].SetIsOnWithoutNotify(true));

             cranToggles[i].onValueChanged.AddListener((a) => caudToggles[0].SetIsOnWithoutNotify(true));
             caudToggles[i].onValueChanged.AddListener((a) => cranToggles[0].SetIsOnWithoutNotify(true));
        }

        //set the texts of RAO CAUD to be all positve and LAO CRAN to be all negative

        GameData data = GameData.GetInstance();

        // Only the second toggle in each group has its label rewritten: RAO shows possibleRAO[2]
        // as it is, while LAO shows possibleRAO[0] negated, so a value of -30 at index 0 would
        // read 30.
        int raoVal = data.possibleRAO[2];
        foreach(Text t in raoToggles[1].GetComponentsInChildren<Text>())
        {
            t.text = raoVal.ToString();
        }

        int laoVal = data.possibleRAO[0]*-1;
        foreach(Text t in laoToggles[1].GetComponentsInChildren<Text>())
        {
            t.text = laoVal.ToString();
        }

        // The cranial/caudal pair follows the same scheme, using possibleCaud.
        int caudVal = data.possibleCaud[2];
        foreach(Text t in caudToggles[1].GetComponentsInChildren<Text>())
        {
            t.text = caudVal.ToString();
        }

        int cranVal = data.possibleCaud[0]*-1;
        foreach(Text t in cranToggles[1].GetComponentsInChildren<Text>())
        {
            t.text = cranVal.ToString();
        }
    }

    public void TurnOnMachine()
    {
        //hide black stuff
        blackScreen.SetActive(false);
        shutDownText.SetActive(false);

        //show canvas
        monitorCanvas.SetActive(true);

        //enable carm button 
        carmOffButton.interactable = true;
    }

    public void DisablePopUps()
    {
        commPrompt.SetActive(false);
        patientFile.SetActive(false);
    }

    /// <summary>
    /// Walks each direct child of propertiesContainer. A child holding a toggle has its first found
    /// toggle switched on; otherwise its first dropdown goes back to index 0. Children with neither
    /// are left unchanged.
    /// </summary>
    public void ResetAll()
    {
        for(int i = 0; i < propertiesContainer.childCount; i++)
        {
            GameObject property = propertiesContainer.GetChild(i).gameObject;

            Toggle toggle = property.GetComponentInChildren<Toggle>();
            if(toggle != null)
            {
                // When this changes the value, it raises onValueChanged, so the listeners added in
                // Start run for that toggle as well.
                toggle.isOn = true;
            }
            else
            {
                Dropdown dropdown = property.GetComponentInChildren<Dropdown>();
                if(dropdown != null)
                {
                    // As with the toggle, changing the value raises the dropdown's onValueChanged
                    // listeners.
                    dropdown.value = 0;
                }
            }
        }

        collimationProperty.ResetCollimation();

        //turn on machine and step forward
        TurnOnMachine(); 
        StepForwardAndEnableButton();
        fluoro.ReturnToLiveFluoro();
    }

    public void SetAllInteractable(bool value)
    {
        foreach(Toggle toggle in allToggles)
        {
            toggle.interactable = value;
        }

        foreach(Dropdown dropdown in allDropdowns)
        {
            dropdown.interactable = value;

        }

        foreach(Button button in allButtons)
        {
            button.interactable = value;
        }

        // Collimation is not among the collected controls and is switched through its own handler.
        collimationProperty.SetInteractable(value);
    }

    /// <summary>
    /// opRoom is optional; when it is null, nothing is stepped and the step-back button keeps its
    /// current state.
    /// </summary>
    public void StepForwardAndEnableButton()
    {
        if(opRoom != null)
        {
            opRoom.StepForward();
            stepBackButton.interactable = true;
        }
    }
}
