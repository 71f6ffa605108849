/*
 * Shows a still image and queues a prepared video for a given phase and set of lao, rao, cran and
 * caud values, then plays that video into a shared render texture. PrepareVideos must run first
 * for a phase. It destroys any earlier players and builds one VideoPlayer for each pairing of the
 * rao and caud arrays from GameData, keyed "phase/lao-rao-cran-caud". ChangeImage selects the
 * player with the same key format, and ShowRMVideo rewinds and plays it. When playback starts, a
 * coroutine raises videoStartedEvent and shows the video plane after a delay, and reaching the end
 * raises videoEndedEvent.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts;

public class FluoroImageHandler : MonoBehaviour
{
	[Header("From Fluoro Set")]
	public GameObject imagePlane;
	public GameObject videoPlane;
	public RenderTexture gameplayTexture;

	public Action videoEndedEvent;
	public Action videoStartedEvent;

	private Dictionary<string, VideoPlayer> vps;
	private VideoPlayer currentGameplayVP;

	/// <summary>
	/// Creates a new scene GameObject on each call, so its players must be destroyed explicitly, as
	/// PrepareVideos does on its next call. Every player renders into the same gameplayTexture,
	/// which is why ChangeImage disables the previously selected one.
	/// </summary>
	private VideoPlayer GetGameplayVideoPlayer()
	{
		VideoPlayer vp = new GameObject("VideoPlayer").AddComponent<VideoPlayer>();
		vp.source = VideoSource.Url;
		vp.playOnAwake = true;
		vp.waitForFirstFrame = false;
		vp.isLooping = false;
		vp.skipOnDrop = true;
		vp.renderMode = VideoRenderMode.RenderTexture;
		vp.targetTexture = gameplayTexture;
		vp.aspectRatio = VideoAspectRatio.FitInside;
		vp.audioOutputMode = VideoAudioOutputMode.None;
		return vp;
	}

	public void ChangeImage(int phase, int lao, int rao, int cran, int caud)
	{
		// Signs are dropped because resource names and dictionary keys hold magnitudes only: lao
		// -30 in phase 2, with the others zero, gives the key "2/30-0-0-0".
		lao = Mathf.Abs(lao);
		rao = Mathf.Abs(rao);
		cran = Mathf.Abs(cran);
		caud = Mathf.Abs(caud);

		Debug.Log(lao + "  " + rao + "  " + cran + "  " + caud);

		// If no sprite exists at this path, the previous sprite stays on the image plane.
		Sprite img = Resources.Load<Sprite>("FlouroscopyMedia/phase " + phase + "/" + lao + "-" + rao + "-" + cran + "-" + caud);
		if (img != null) {
			imagePlane.GetComponent<Image>().sprite = img;
		}

        // vps is null until PrepareVideos has run, so before that only the image changes.
        if (vps != null)
        {
			string key = phase + "/" + lao + "-" + rao + "-" + cran + "-" + caud;
			if (vps.ContainsKey(key))
			{
				VideoPlayer nextVP = vps[key];
				// The selected player stays disabled until ShowRMVideo enables it. If the key is
				// absent, currentGameplayVP keeps its earlier selection.
				nextVP.enabled = false;
				if(currentGameplayVP != null)
				{
					currentGameplayVP.enabled = false;
				}
				currentGameplayVP = nextVP;
			}
		}
	}

	public void ShowRMVideo()
	{
		if (currentGameplayVP != null)
		{
			// Rewinding to 0 lets the same selected clip replay from the start on every call.
			if (currentGameplayVP.clip != null || currentGameplayVP.url != null)
			{
				currentGameplayVP.enabled = true;
				currentGameplayVP.time = 0f;
				currentGameplayVP.Play();
				return;
			}
		}
		Debug.LogError("Issues with playing fluoroscopy videos");

	}

	/// <summary>
	/// Started by each player's started event, so the plane appears and the event fires 0.8 s after
	/// playback begins.
	/// </summary>
	private IEnumerator DelayedStart(float delay)
	{
		yield return new WaitForSeconds(delay);
		videoStartedEvent?.Invoke();
		videoPlane.SetActive(true);
	}
	public void PrepareVideos(int phase)
	{
		// Destroying the old players' GameObjects keeps repeated calls for new phases from
		// accumulating players.
		if (vps != null) { 
			if (vps.Count > 0) { 
				foreach (var vp in vps.Values)
				{
					Destroy(vp.gameObject);
				}
			}
		}
		vps = new Dictionary<string, VideoPlayer>();

		int[] rao = GameData.GetInstance().getPossibleRAO();
		int[] caud = GameData.GetInstance().getPossibleCaud();

		int lao = 0;
		int r = 0;
		int cran = 0;
		int c = 0;

		string phasePath = "phase " + phase;
		string videoFormat = ".mp4";

		// A negative entry stands for the opposite direction. rao -30 gives lao 30 and r 0, while
		// rao 25 gives lao 0 and r 25; caud splits into cran and c the same way. This yields the
		// same non-negative keys that ChangeImage builds.
		for (int x = 0; x < rao.Length; x++)
		{
			if(rao[x] < 0)
			{
				lao = -rao[x];
				r = 0;
			}
			else
			{
				r = rao[x];
				lao = 0;
			}
			for (int y = 0; y < caud.Length; y++)
			{
				if (caud[y] < 0)
				{
					cran = -caud[y];
					c = 0;
				}
				else
				{
					c = caud[y];
					cran = 0;
				}
				
				string videoPhaseName = lao + "-" + r + "-" + cran + "-" + c;

				string pathToVideo = phasePath + "/" + videoPhaseName;
				VideoPlayer vp = GetGameplayVideoPlayer();
				vp.enabled = true;
				// Videos are read from StreamingAssets as "phase N/lao-rao-cran-caud.mp4".
				vp.url = Path.Combine(Application.streamingAssetsPath, (pathToVideo + videoFormat));
				try
				{
					// Prepare begins loading ahead of playback, and the player is then disabled
					// until ChangeImage selects it.
					vp.Prepare();
				} catch 
				{
					Debug.LogError("Issues with loading fluoroscopy videos");
				}
				vp.started += (e) =>
				{
					StartCoroutine(DelayedStart(0.8f));
				};
				vp.loopPointReached += (e) =>
				{
					videoEndedEvent?.Invoke();
				};
				vp.enabled = false;
				// Add throws if two pairings produce the same key, for example duplicate values in
				// the rao array.
				vps.Add(phase + "/" + lao + "-" + r + "-" + cran +"-" + c, vp);
			}
		}
	}

	/// <summary>
	/// Only the plane is hidden here; the current player is not stopped.
	/// </summary>
	public void ReturnToLiveFluoro()
	{
        videoPlane.SetActive(false);
	}
}
