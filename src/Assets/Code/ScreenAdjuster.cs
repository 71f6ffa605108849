using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class responsible for checking if we need to enable Scrollbar for the game.
/// Devices of screen size over inchThreshold don't need to have a scrollbar
/// </summary>
public class ScreenAdjuster : MonoBehaviour {
    /// <summary>
    /// Screen size of the device in inches that is the limit for 
    /// displaying Scrollbar.
    /// </summary>
    [SerializeField]
    private float inchThreshold = 7.5f;
    /// <summary>
    /// Static so that other scripts can read the result through ShouldAdjust() without holding a
    /// reference. It stays false until Awake has run.
    /// </summary>
    private static bool shouldAdjust;    

    void Awake()
    {
        if(Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Diagonal in pixels divided by dpi gives inches. For 1920x1080 at 400 dpi: sqrt(1920²
            // + 1080²) ≈ 2203 px, and 2203 / 400 ≈ 5.5 in, which is below 7.5, so adjust.
            float widthSquare = Screen.width * Screen.width;
            float heightSquare = Screen.height * Screen.height;

            // check if the screen size is smaller than the threshold.
            shouldAdjust = Mathf.Sqrt(widthSquare + heightSquare) /
                (Screen.dpi) < inchThreshold;
        } else
        {
            // All other platforms always get the unadjusted layout.
            shouldAdjust = false;
        }        
    }

    /// <summary>
    /// Returns true if the game should be adjusted for small screens.
    /// </summary>
    /// <returns></returns>
    public static bool ShouldAdjust()
    {
        return shouldAdjust;
    }
}
