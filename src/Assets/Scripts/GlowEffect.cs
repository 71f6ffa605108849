/*
 * Pulses emission on every renderer under this object. Update moves a time value back and forth
 * between 0 and 1 and sets each material's _EmissionColor to glowColor times that value times
 * maximumIntensity. Enabling resets the pulse and turns the emission keyword on; disabling turns
 * it off and zeroes the color.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
	public Color glowColor = new Color(1f, 0.3f, 0f);

	[Range(0.1f, 2.5f)]
	public float frequency = 0.5f;

	[Range(0f, 1f)]
	public float maximumIntensity = 0.5f;

	private Renderer[] renderers;

	private float intensity;
	private float dir;
	private float time;

	private void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>();
        GlowOn();
	}

	private void Update()
	{
		// With frequency 0.5, time runs from 0 to 1 in one second, so a full rise and fall takes
		// 1/frequency seconds, here 2.
		time += Time.deltaTime * dir * frequency * 2;

		if (time > 1 || time < 0)
		{
			// Overshoot is clamped back into range and the direction reverses, giving a ping-pong
			// between 0 and 1.
			time = Mathf.Clamp(time, 0, 1);
			dir *= -1;
		}
		intensity = time * maximumIntensity;
		ChangeIntensity();
	}

	private void OnEnable()
	{
		GlowOn();
	}

	private void OnDisable()
	{
        GlowOff();
	}

    private void GlowOn()
    {
		time = 0;
		dir = 1;
		foreach (var renderer in renderers)
        {
			// renderer.materials returns per-renderer material instances, so the glow does not
			// alter shared material assets.
			foreach (var mat in renderer.materials)
			{
				mat.EnableKeyword("_EMISSION");
			}
		}
	}

    private void GlowOff()
    {
		foreach (var renderer in renderers)
		{
			foreach (var mat in renderer.materials)
			{
				mat.DisableKeyword("_EMISSION");
				mat.SetColor("_EmissionColor", glowColor * 0);
			}
		}
	}

	private void ChangeIntensity()
    {
		foreach (var renderer in renderers)
		{
			foreach (var mat in renderer.materials)
			{
				mat.SetColor("_EmissionColor", glowColor * intensity);
			}
		}
	}
}
