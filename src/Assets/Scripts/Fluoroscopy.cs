/*
 * Drives a fluoroscopy view by moving a camera and a canvas along z and by setting collimation
 * slider values. Zoom moves the camera forward from its start position. SetSid and SetBed each
 * store a percentage, average the two and glide the canvas toward that target in a coroutine.
 * SetCollimation writes one percentage to both axes and sets the four main sliders, plus the
 * secondary four when useSecondaryScreen is set. Collimation and zoom are static and shared by all
 * instances. Other code reads their latest values through the static getters, and Start resets
 * them to 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class Fluoroscopy : MonoBehaviour
{
    [Header("Fluoroscopy Set")]
    public Transform fluoroscopyCamera;
    public Transform fluoroscopyCanvas;

    [Header("Fluoroscopy")]
    public float maxZoomIn = 140;
    public float maxElevation = 40;

    [Header("Collimation panels")]
    public Slider upperPanel;
    public Slider lowerPanel;
    public Slider leftPanel;
    public Slider rightPanel;

    public Slider secondaryUpperPanel;
    public Slider secondaryLowerPanel;
    public Slider secondaryLeftPanel;
    public Slider secondaryRightPanel;

    //Rectangle origin positions
    private Vector3 originUpperPanel;
    private Vector3 originLowerPanel;
    private Vector3 originRightPanel;
    private Vector3 originLeftPanel;

    //Original cameraa and elevation positions
    private Vector3 originCameraPos, originCanvasPos;

    //Screen maximums
    private float screenWidth, screenHeight;

    //Current collimation values
    private static float collimationX;
    private static float collimationY;
    private static float zoom;
    private float sid_elevation;
    private float bed_elevation;
    private float elevation_speed;
    /// <summary>
    /// Last elevation applied, used as the starting point of the next glide.
    /// </summary>
    private float curr_elevation;
    [Header("Secondary Collimation panels")]
    public bool useSecondaryScreen = true;

    // Start is called before the first frame update
    void Start()
    {
        // These origins are the reference for Zoom and Elevation; if a transform is unassigned,
        // its origin stays at zero.
        if(fluoroscopyCamera != null)
        {
            originCameraPos = fluoroscopyCamera.position;
        }
        if (fluoroscopyCanvas != null)
        {
            originCanvasPos = fluoroscopyCanvas.position;
        }

        // Overrides whatever maxElevation was set to in the inspector.
        maxElevation = 40f;
        sid_elevation = 0f;
        bed_elevation = 0f;
        curr_elevation = 0f;
        elevation_speed = 2f;
        collimationX = 0f;
        collimationY = 0f;
        zoom = 0f;
    }

    //Zoom the screen to max zoomin, percent is the percentage to zoom in from 0-100
    public void Zoom(float percent)
    {
        //Zoom by changing camera focus/zoom
        float dist_z = originCameraPos.z + (maxZoomIn * percent) / 100;
        Vector3 higher_z = new Vector3(fluoroscopyCamera.position.x, fluoroscopyCamera.position.y, dist_z);
        fluoroscopyCamera.position = higher_z;

        // Recomputed from the real position and clamped to 0–100. With maxZoomIn 140 and percent
        // 50, the camera moves 70 units and zoom reads 50; percent 150 moves it 210 units but zoom
        // still reads 100.
        zoom = Mathf.Clamp((fluoroscopyCamera.position.z - originCameraPos.z)/maxZoomIn, 0f, 1f) * 100;
    }


    public void SetSid(float percent) {
        // Cancels any glide in progress so two never move the canvas at once, though it stops
        // every coroutine on this component. The new glide starts from curr_elevation, the value
        // the old one had reached.
        StopAllCoroutines();
        sid_elevation = percent;
        float dst = CalcElevation();
        StartCoroutine(SmoothElevation(curr_elevation, dst));
    }

    public void SetBed(float percent)
    {
        StopAllCoroutines();
        bed_elevation = percent;
        float dst = CalcElevation();
        StartCoroutine(SmoothElevation(curr_elevation, dst));
    }

    private float CalcElevation() { 
        // sid 60 and bed 20 give a target of 40.
        return (sid_elevation + bed_elevation) / 2;
    }

    private IEnumerator SmoothElevation(float src, float dst) { 
        float t = 0f;
        // t grows by twice deltaTime per frame, so a glide lasts about half a second. Lerp clamps
        // t above 1, so the last step lands exactly on dst.
        while (t <= 1f) {
            t += Time.deltaTime * elevation_speed;
            Elevation(Mathf.Lerp(src, dst, t));
            yield return 0;
        }
    }

    private void Elevation(float percent) {
        curr_elevation = percent;
        // The canvas moves toward negative z: at elevation 40 with maxElevation 40, it sits 16
        // units behind its origin.
        float dist_z = originCanvasPos.z - (maxElevation * curr_elevation) / 100;
        Vector3 higher_z = new Vector3(fluoroscopyCanvas.position.x, fluoroscopyCanvas.position.y, dist_z);
        fluoroscopyCanvas.position = higher_z;
    }

    //Change the collimation of the screen, percentage is the percentage the collimator should take  from 0-100
    public void SetCollimation(float percentage)
    {
        collimationX = percentage;
        collimationY = percentage;
        MoveBlackPanels();
        if (useSecondaryScreen)
        {
            MoveSecondaryBlackPanels();
        }
    }

    //Move the black panels on the main fluoro screen in the fluoroscopy scene
    private void MoveBlackPanels()
    {
        // Each slider gets half the percentage as a fraction: collimation 60 sets every panel to
        // 0.3, so each opposing pair sums to 0.6.
        upperPanel.value = collimationY * .01f * 0.5f;
        lowerPanel.value = collimationY * .01f * 0.5f;
        leftPanel.value = collimationX * .01f * 0.5f;
        rightPanel.value = collimationX * .01f * 0.5f;
    }

    //Move the black panels on the secondary fluoro screen in the fluoroscopy scene
	private void MoveSecondaryBlackPanels()
	{
        secondaryUpperPanel.value = collimationY * .01f * 0.5f;
        secondaryLowerPanel.value = collimationY * .01f * 0.5f;
        secondaryLeftPanel.value = collimationX * .01f * 0.5f;
        secondaryRightPanel.value = collimationX * .01f * 0.5f;
	}


    /// <summary>
    /// Static, so any caller sees the value last set by whichever instance changed it.
    /// </summary>
    public static float GetXCollimation()
	{
		return collimationX;
	}

	public static float GetYCollimation()
	{
		return collimationY;
	}

	public static float GetZoom()
	{
		return zoom;
	}

}
