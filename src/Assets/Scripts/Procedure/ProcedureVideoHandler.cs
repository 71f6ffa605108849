/*
 * Plays the video that follows a phase, from the streaming assets folder into a render texture,
 * with a slider showing progress. PrepareProcedureVideo has to come before PlayProcedureVideo. It
 * destroys any earlier player, builds a new one for the phase and hooks its end and error events,
 * which raise videoEndedEvent and rewind. PlayProcedureVideo starts playback and a coroutine that
 * waits for preparation, shows the video screen and tracks frame progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class ProcedureVideoHandler : MonoBehaviour
{
    public RenderTexture procedureTexture;
    public Slider slider;
    public GameObject videoScreen;

    private VideoPlayer currVP;

    public System.Action videoEndedEvent;
    public System.Action videoStartedEvent;

    /// <summary>
    /// Each call creates a new scene object holding the player; PrepareProcedureVideo destroys it
    /// when the next video is prepared.
    /// </summary>
    private VideoPlayer GetProcedureVideoPlayer(int phase)
    {
        GameObject holder = new GameObject("ProcedureVideoPlayer"+phase);
        VideoPlayer player = holder.AddComponent<VideoPlayer>();

        //source
        player.source = VideoSource.Url;

        //props
        player.playOnAwake = true;
        player.waitForFirstFrame = true;
        player.isLooping = false;
        player.skipOnDrop = true;

        //output properties
        player.renderMode = VideoRenderMode.RenderTexture;
        player.targetTexture = procedureTexture;
        player.aspectRatio = VideoAspectRatio.FitOutside;
        player.audioOutputMode = VideoAudioOutputMode.None;

        return player;
    }

    public void Rewind()
    {
        videoScreen.SetActive(false);
        currVP.Stop();
        slider.value = 0f;

    }

    public bool PrepareProcedureVideo(int phase)
    {
        string folder = "phase "+phase;
        string fileName = "post phase "+phase+" video";
        string extension = ".mp4";

        // For phase 2 this resolves to "phase 2/post phase 2 video.mp4" under the streaming assets
        // path.
        string path = folder+"/"+fileName;
        if(currVP != null)
        {
            Destroy(currVP.gameObject);
        }
        currVP = GetProcedureVideoPlayer(phase);
        
        // The catch covers only exceptions thrown while setting the URL or starting preparation;
        // load errors reported later come through errorReceived instead.
        try
        {
            currVP.url = System.IO.Path.Combine(Application.streamingAssetsPath, path+extension);
            currVP.Prepare();
        }
        catch
        {
            Debug.LogWarning("Issues with loading "+fileName);
            return false;
        }

        //subscribe to when video stops playing
        currVP.loopPointReached += (a) => 
            {
                // Listeners are notified before the player is stopped and the screen is hidden.
                videoEndedEvent?.Invoke();
                Rewind();
            };
        //a video that can't be played ends at once
        currVP.errorReceived += (a, message) =>
            {
                // This ends UpdateSlider, which may still be waiting for the player to become
                // prepared.
                StopAllCoroutines();
                videoEndedEvent?.Invoke();
                Rewind();
            };

        return true;
    }

    public void PlayProcedureVideo()
    {
        if(currVP != null)
        {
            currVP.Play();
            StartCoroutine(UpdateSlider());
        }
        else
        {
            Debug.LogError("Issues with playing procedure video");
        }
    }

    private IEnumerator UpdateSlider()
    {
        while(!currVP.isPrepared)
        {
            yield return 0;
        }

        videoScreen.SetActive(true);
        while(currVP.isPlaying)
        {
            if(currVP.frameCount > 0)
            {
                // Frame 150 of 600 gives 0.25; the frameCount check avoids dividing by zero before
                // the count is known.
                slider.value = currVP.frame / (float)currVP.frameCount;
            }
            
            yield return 0;
        }
        slider.value = 1;
    }
}
