/*
 * Scrolls the attached scroll view to its top at start, and again each time ResetPosition is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ResetScrollRectPosition : MonoBehaviour
{
    private ScrollRect scrollRect;

    private void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        
        ResetPosition();
    }

    public void ResetPosition()
    {
         // A vertical normalized position of 1 is the top of the content.
         scrollRect.verticalNormalizedPosition = 1f;
    }
}
