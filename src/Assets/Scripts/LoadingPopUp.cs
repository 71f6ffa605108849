/*
 * Shows a loading popup with a title, percentage text and slider. SetProgress clamps its input to
 * 0–1 and truncates the text, so 0.456 shows "45%".
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopUp : MonoBehaviour
{
	public Text titleIndicator;
	public Text percentageIndicator;
	public Slider progress;

	public void SetProgress(float value)
	{
		value = Mathf.Clamp(value, 0f, 1f);
		percentageIndicator.text = (int)(value * 100) + "%";
		progress.value = value;
	}

	public void StartLoading(string title)
	{
		titleIndicator.text = title;
		SetProgress(0);
		gameObject.SetActive(true);

		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
	}

	public void FinishLoading()
	{
		gameObject.SetActive(false);
	}
}
