/*
 * Flips this GameObject's active state on each Toggle call; the first call also forces an
 * immediate layout rebuild of each child RectTransform.
 */
using JetBrains.Annotations;

using UnityEngine.UI;

using UnityEngine;

public class ToggleIsActive : MonoBehaviour {

    private bool layoutOrganized;

	void Start () {
        layoutOrganized = false;
    }
	
	public void Toggle() {
        gameObject.SetActive(!(transform.gameObject.activeSelf));
        if (!layoutOrganized) {
            OrganizeLayout();
            layoutOrganized = true;
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns this object's own RectTransform.
    /// </summary>
    private void OrganizeLayout() {
        RectTransform[] rectTransforms = GetComponentsInChildren<RectTransform>();
        foreach (RectTransform tr in rectTransforms) {
            //Rebuild all children to shift around content size fitter properly
            LayoutRebuilder.ForceRebuildLayoutImmediate(tr);
        }
    }
}
