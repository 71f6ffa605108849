using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// This class handles showing communication texts once the user presses a promt button.
/// </summary>
public class CommunicationAnswer : MonoBehaviour {

    [Header("UI elements")]
    public GameObject answerPanel;

    [Header("Answer Attributes")]
    public float duration = 3; //the duration for displaying the text
    public bool disappearAfterAnswer = true; //disappear the button afterwards

    /// <summary>
    /// Seconds of display left; 0 means idle.
    /// </summary>
    private float cool_down; 
    private Text answer_text; //actual text object
    private Slider slider; //the gameobject carries the countdown band

	// Use this for initialization
	void Start () {
        cool_down = 0;
        answer_text = answerPanel.GetComponentInChildren<Text>();
        // The slider is optional and must sit on this same object.
        slider = this.GetComponent<Slider>(); //get the slider component if there is one
        if (slider != null)
        {
            slider.maxValue = duration;
            slider.value = duration;
        }

        answerPanel.SetActive(false);
	}

    /// <summary>
    /// The Coroutine for the update of the countdown band and eventually the disappearance of the answer.
    /// </summary>
    private IEnumerator Countdown() {
        // Each frame subtracts the elapsed seconds, so a duration of 3 at 60 fps lasts about 180
        // frames.
        while (cool_down > 0)
        {
            cool_down -= Time.deltaTime;
            if (slider != null)
            {
                slider.value = cool_down;
            }
            // On reaching zero: clamp, hide the panel, clear the text, and optionally deactivate
            // this object, which runs OnDisable.
            if (cool_down <= 0)
            {
                cool_down = 0;
                answerPanel.SetActive(false);
                if (answer_text != null)
                {
                    answer_text.text = "";
                }
                if (disappearAfterAnswer) {
                    gameObject.SetActive(false);
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// This function is used as the event handler for the click() event of the button object of this gameobject.
    /// </summary>
    /// <param name="str">The text to show.</param>
    public void ShowAnswer(string str)
    {
        // Without a Text child nothing is shown and no countdown starts.
        if (answer_text != null)
        {
            // Calling again refills the countdown to the full duration.
            cool_down = duration;
            answer_text.text = str;
            if (slider != null)
            {
                slider.value = slider.maxValue;
            }
            StartCoroutine(Countdown());
            answerPanel.SetActive(true);
        }
    }

    //called when we disable the pop-up panel, will do the cleanup stuff 
    //so that it's ready for the next activation.
    void OnDisable()
    {
        // Reset everything so the next ShowAnswer starts from a clean state.
        cool_down = 0;
        answer_text.text = "";
        if (slider != null) {
            slider.value = 0;
        }
        answerPanel.SetActive(false);
    }

    //Since the communication prompts can be used multiple times, everything should be usable in the next instance
    public void ResetButtons() {
        // GetComponentsInChildren skips inactive children by default, so their buttons stay as
        // they are.
        Button[] buttons = this.GetComponentsInChildren<Button>();
        foreach (Button button in buttons) {
            button.interactable = true;
        }
    }

}
