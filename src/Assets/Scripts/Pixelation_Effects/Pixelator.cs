/*
 * Passes the rendered camera image through a pixelation material whose density is set from an
 * amount clamped to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;


public class Pixelator : MonoBehaviour {
public Material pixelatorMaterial;

public float max_density = 300;
public float min_density = 95;

public static float quality;

void OnRenderImage(RenderTexture source, RenderTexture destination)
{
  
	Graphics.Blit(source, destination, pixelatorMaterial); 
}

void Start()
{
	SetPixelsDensity(1);

}



public void SetPixelsDensity(float amount)
{

// quality is static and stores the amount before clamping, so GetQuality can return values outside
// 0–1.
quality = amount;
amount = Mathf.Clamp(amount, 0f, 1f );
// With the default densities, an amount of 0.5 gives 95 + 0.5 × (300 − 95) = 197.5.
float current_pixelsdensity = Mathf.Lerp(min_density, max_density, amount);
pixelatorMaterial.SetFloat("_Pixels_Density" , current_pixelsdensity);

}

public static float GetQuality()
{
	return quality;
}
}
