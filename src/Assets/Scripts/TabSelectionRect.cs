/*
 * Slides a shared selection rectangle to whichever child toggle changes value, easing it along the
 * curve over duration seconds; each new slide stops any slide still running.
 */
using System.Collections;
using System.Collections.Generic;

using JetBrains.Annotations;

using UnityEngine.UI;

using UnityEngine;

[RequireComponent(typeof(ToggleGroup))]
public class TabSelectionRect : MonoBehaviour {

    [Header("UI Elements")]
    public Transform selectionRect;
    public AnimationCurve curve;
    [Header("Attributes")]
    public float duration = 0.3f;

    private void Start() {
        Toggle[] toggles = GetComponentsInChildren<Toggle>();
        foreach (Toggle toggle in toggles) {
            toggle.onValueChanged.AddListener((bool a) => {
                MoveRect(new Vector3(toggle.transform.position.x, toggle.transform.position.y, toggle.transform.position.z));
            });
        }
 
        // Snaps onto the first toggle after a 0.1 second wait, so at least one child toggle is
        // required.
        StartCoroutine(DelayedRectPlacement(toggles[0]));
        
    }

    private IEnumerator DelayedRectPlacement(Toggle targetToggle) {
        yield return new WaitForSeconds(0.1f);
        selectionRect.position = targetToggle.transform.position;
    }

    public void MoveRect(Vector3 target_position) {
        StopAllCoroutines();
        StartCoroutine(LerpSelectionRect(target_position));
    }

    private IEnumerator LerpSelectionRect(Vector3 target_position) {
        float t = 0;
        Vector3 old_position = selectionRect.position;
        // Only the y coordinate follows the target; x and z stay where the rectangle already is.
        Vector3 new_position = new Vector3(old_position.x, target_position.y, old_position.z);
        while (t <= 1.0f) {
            float value = curve.Evaluate(t);
            selectionRect.position = Vector3.Lerp(old_position, new_position, value);
            // With duration 0.3 at 60 fps, t grows by about 0.056 per frame, so a slide takes
            // roughly 18 frames.
            t += Time.deltaTime / duration;
            yield return 0;
        }
        // The loop can last sample t just below 1, so the end pose is set from curve(1)
        // explicitly.
        selectionRect.position = Vector3.Lerp(old_position, new_position, curve.Evaluate(1.0f));
    }
}
