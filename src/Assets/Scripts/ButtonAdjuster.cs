using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adjust the size of the button if ScreenAdjuster class decides to.
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonAdjuster : MonoBehaviour
{
    void Start()
    {
        if (ScreenAdjuster.ShouldAdjust())
        {
            AdjustElement();
        }
    }

    /// <summary>
    /// Scale the button larger
    /// </summary>
    private void AdjustElement()
    {
        float scale = 3.0f;
        // The button grows threefold.
        transform.localScale *= scale;

        //Also scale the icon down
        transform.GetChild(0).localScale /= scale;
    }

}
