using UnityEngine;

/** 
 * This class is responsible for dimming the light in the game when a roadmapping video is being played.
 * We do this our by putting a small scale Sphere light and put it behind the iPad. 
 * In this class, we handle dimming other lights in game according to the events given by FluoroImageHandler.
 * */
public class DimWhenRoadmapping : MonoBehaviour {

    

    [Range(0.0F, 1.0F)]
    public float dimFactor = 0.2F;

    public FluoroImageHandler fluoro;

    public Light[] affectedLights;

    /** Now that we have the Sphere light, we make it an exception for regular lights */
    [Space]
    public Light screenLight;

    private float[] originIntensities;
    private float[] dimIntensities;

    /// <summary>
    /// Intensities are captured once here, so undimming restores these values and drops any change
    /// made to a light later.
    /// </summary>
    void Start () {
        originIntensities = new float[affectedLights.Length];
        dimIntensities = new float[affectedLights.Length];
        for (int i = 0; i < affectedLights.Length; i++)
        {
            originIntensities[i] = affectedLights[i].intensity;
            // An intensity of 1.0 with the default factor gives 0.2.
            dimIntensities[i] = originIntensities[i] * dimFactor;
        }
        fluoro.videoStartedEvent += () => { DimLights(); };
        fluoro.videoEndedEvent += () => { UndimLights(); };
        // The screen light stays off until a video starts.
        screenLight.enabled = false;
    }

    /** Dim all other standard lights during roadmapping. The floating light behind iPad should be on*/
    public void DimLights() {
        for (int i = 0; i < affectedLights.Length; i++)
        {
            affectedLights[i].intensity = dimIntensities[i];
        }
        screenLight.enabled = true;
    }
    /** On the other hand, undim the regular lights. And the floating light behind iPad should be off*/
    public void UndimLights() {
        for (int i = 0; i < affectedLights.Length; i++)
        {
            affectedLights[i].intensity = originIntensities[i];
        }
        screenLight.enabled = false;
    }
	
}
