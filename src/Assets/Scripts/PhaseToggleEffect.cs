/*
 * Animates a toggle's label and percentage texts between a normal and a pressed look by blending
 * color and font size with one shared progress value. Start records the normal look from the texts
 * and gets the pressed font sizes by scaling; a toggle that starts on is snapped straight to the
 * pressed look. Each value change stops any running animation and starts a coroutine that moves
 * progress towards 1 or 0 over transitionDuration seconds. Because progress is kept, a reversal
 * partway through continues from where it was instead of restarting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PhaseToggleEffect : MonoBehaviour
{
    [Header("UI Elements")]
    public Text label;
    public Text percentage;

    [Header("Effect Properties")]
    public float transitionDuration = 0.2f;

    [Space]
    public Color pressedLabelColor;
    public Color pressedPercentageColor;

    [Space]
    public float labelScaleFactor;
    public float percentageScaleFactor;

    private Toggle toggle;

    private Color normalLabelColor;
    private Color normalPercentageColor;

    private int normalLabelFontSize;
    private int normalPercentageFontSize;

    private int pressedLabelFontSize;
    private int pressedPercentageFontSize;

    /// <summary>
    /// Blend progress, 0 for the normal look and 1 for pressed, shared by both coroutines.
    /// </summary>
    private float time;

    private void Start()
    {
        toggle = GetComponent<Toggle>();

        normalLabelColor = label.color;
        normalPercentageColor = percentage.color;

        normalLabelFontSize = label.fontSize;
        normalPercentageFontSize = percentage.fontSize;

        // The product is cast to int, so size 20 with factor 1.25 gives 25, and with factor 1.33
        // gives 26 (from 26.6).
        pressedLabelFontSize = (int)(normalLabelFontSize * labelScaleFactor);
        pressedPercentageFontSize = (int)(normalPercentageFontSize * percentageScaleFactor);

        //subscribe
        toggle.onValueChanged.AddListener((a) => Toggle());

        time = 0;
        if(toggle.isOn)
        {
            time = 1;
            MyLerp();
        }
    }

    public void Toggle()
    {
        StopAllCoroutines();
        if(toggle.isOn)
        {
            //play toggle on animation
            StartCoroutine(LerpOn());
        }
        else
        {
            //play toggle off animation
            StartCoroutine(LerpOff());
        }
    }

    private IEnumerator LerpOn()
    {
        while(time <= 1)
        {
            MyLerp();
            // With transitionDuration 0.2 and a frame time of about 0.0167 at 60 fps, progress
            // rises about 0.083 per frame, so the change takes about twelve frames.
            time += Time.deltaTime/transitionDuration;
            yield return 0;
        }
        // The loop exits once time has passed 1, so it is clamped and applied once more to land
        // exactly on the pressed look.
        time = 1;
        MyLerp();
    }

    private IEnumerator LerpOff()
    {
        while(time >= 0)
        {
            MyLerp();
            time -= Time.deltaTime/transitionDuration;
            yield return 0;
        }
        time = 0;
        MyLerp();
    }

    private void MyLerp()
    {
        label.color = Color.Lerp(normalLabelColor,pressedLabelColor,time);
        percentage.color = Color.Lerp(normalPercentageColor,pressedPercentageColor,time);

        // The blended size is truncated to int, so font size changes in whole points during the
        // transition.
        label.fontSize = (int)Mathf.Lerp(normalLabelFontSize, pressedLabelFontSize, time);
        percentage.fontSize = (int)Mathf.Lerp(normalPercentageFontSize, pressedPercentageFontSize, time);
    }
}
