using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class adds a handler to the backend of an actions button to ensure
/// that its constraints are met before it is invoked. For example, so the
/// user cannot progress until they set their desired shield location
/// </summary> 
[RequireComponent(typeof(Button))]
public abstract class ButtonConstraint : MonoBehaviour
{
    [Header("Relevant Entities")]
    public RectTransform currentScreen;
    public RectTransform nextScreen;
    public GameObject warningObject;
    public Button backButton;

    [Header("Optional")]
    public string message = "This is a warning";

    private Button button;
    protected Text warningText;
    protected Assets.Scripts.UserInfo user;

    /// <summary>
    /// Runs on every click; overrides may also set warningText before returning.
    /// </summary>
    public abstract bool CheckConstraint();

    void Start()
    {
        user = Assets.Scripts.UserInfo.getInstance();
        button = this.GetComponent<Button>();
        warningText = warningObject.GetComponentInChildren<Text>();
        // Subclasses replace this text the first time CheckConstraint runs.
        warningText.text = message;

        button.onClick.AddListener(() => {
            if (CheckConstraint())
            {
                // Advance only when the constraint holds, and clear any warning left over from a
                // failed try.
                NextScreen();
                HideMessage();
            }
            else
            {
                ShowMessage();
            }
        });

        // The back button is optional; leaving the screen hides a stale warning.
        if (backButton != null)
        {
            backButton.onClick.AddListener(() => { HideMessage(); });
        }
    }

    private void NextScreen()
    {
        currentScreen.gameObject.SetActive(false);
        nextScreen.gameObject.SetActive(true);
    }

    private void ShowMessage()
    {
        warningObject.SetActive(true);
    }

    private void HideMessage()
    {
        warningObject.SetActive(false);
    }

}
