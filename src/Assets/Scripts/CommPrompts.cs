/*
 * Fills a dropdown with "None" followed by the configured prompts and uses it as a one-shot
 * picker. A real choice records that prompt for the user and shows it for two seconds while the
 * dropdown is locked, until ResetText clears and unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommPrompts : MonoBehaviour {

    public Dropdown PromptsDropDown;
    string[] prompts;

    public Text PromptText;
    // Use this for initialization
    void Start () {
        prompts = Assets.Scripts.GameData.GetInstance().getAllPrompts();
        PromptsDropDown.options.Clear();
        PromptsDropDown.options.Add(new Dropdown.OptionData("None"));
        foreach (string prompt in prompts)
        {
            PromptsDropDown.options.Add(new Dropdown.OptionData(prompt));
        }
        PromptsDropDown.SetValueWithoutNotify(0);
    }
	
	public void UpdateSelected(){
		var i = PromptsDropDown.value;
		if (i != 0) {
            // Option i maps to prompts[i-1] because index 0 is None; e.g. option 2 picks the
            // second prompt.
            Assets.Scripts.UserInfo.getInstance().updatePrompts(prompts[i-1]);
            PromptText.text = prompts[i-1];
            Invoke("ResetText", 2f);
            PromptsDropDown.interactable = false;
		}
        PromptsDropDown.SetValueWithoutNotify(0);

    }
    private void ResetText()
    {
        PromptText.text = "";
        PromptsDropDown.interactable = true;
    }

    public void ResetSelected()
    {
        PromptsDropDown.SetValueWithoutNotify(0);
    }
}
