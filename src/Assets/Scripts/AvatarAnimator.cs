/*
 * Slides two avatars in opposite directions along their local z axis as one shared blend value
 * moves between 0 and 1, driven by two child buttons. Start records each avatar's position plus
 * and minus distance, sets the blend to 0.5 so both stay where they began, and wires the buttons.
 * Each click stops any running slide and starts a coroutine that raises (male) or lowers (female)
 * the blend by deltaTime/duration each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AvatarAnimator : MonoBehaviour {

    [Header("Avatars")]
    public Transform maleAvatar;
    public Transform femaleAvatar;

    [Header("Animation Properties")]
    public float distance = 0.6f;
    public float duration = 0.3f;

    private Button maleButton;
    private Button femaleButton;

    private float time;

    //positions of the avatars
    private Vector3 femaleFront;
    private Vector3 femaleBack;

    private Vector3 maleFront;
    private Vector3 maleBack;

    // Use this for initialization
    void Start () {
        femaleFront = femaleAvatar.localPosition + new Vector3(0, 0, distance);
        femaleBack = femaleAvatar.localPosition - new Vector3(0, 0, distance);

        maleFront = maleAvatar.localPosition + new Vector3(0, 0, distance);
        maleBack = maleAvatar.localPosition - new Vector3(0, 0, distance);

        time = 0.5f;
        MoveAvatars();

        Button[] buttons = this.GetComponentsInChildren<Button>();
        // Relies on child order: the first Button found is treated as male, the second as female.
        maleButton = buttons[0];
        femaleButton = buttons[1];

        maleButton.onClick.AddListener(() => { MaleButtonClicked(); });
        femaleButton.onClick.AddListener(() => { FemaleButtonClicked(); });
	}

    public void MaleButtonClicked()
    {
        // Stopping first keeps the two coroutines from pulling the shared time in opposite
        // directions at once.
        StopAllCoroutines();
        StartCoroutine(SelectMale());
    }

    public void FemaleButtonClicked()
    {
        StopAllCoroutines();
        StartCoroutine(SelectFemale());
    }

    IEnumerator SelectMale()
    {
        while (time <= 1)
        {
            MoveAvatars();
            time += Time.deltaTime / duration;
            yield return 0;
        }
    }

    IEnumerator SelectFemale()
    {
        while (time >= 0)
        {
            MoveAvatars();
            time -= Time.deltaTime / duration;
            yield return 0;
        }
    }

    private void MoveAvatars()
    {
        // At time 1 the male sits at -distance and the female at +distance; Lerp clamps time
        // outside 0..1.
        maleAvatar.localPosition = Vector3.Lerp(maleFront, maleBack, time);
        femaleAvatar.localPosition = Vector3.Lerp(femaleBack, femaleFront, time);
    }

}
