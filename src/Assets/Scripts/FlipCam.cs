using UnityEngine;

/// <summary>
/// This script is used to flip the image rendered by the camera (target camera). It must be assigned to 
/// the camera that needs to be flipped. Such a camera would be the Staff camera (used for when user is
///  handling the consultant avatar). It is needed for debugging purposes as well as proper observation 
/// of what the staff camera would be looking at.
/// </summary>
public class FlipCam : MonoBehaviour
{

    void OnPreCull() {  
        Camera cam = GetComponent<Camera>();
    
        // The matrices are reset each frame so the mirror scale doesn't compound.
        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
        // Negating x mirrors the image horizontally. That reverses the triangle winding, hence the
        // reverted backfacing around rendering.
        cam.projectionMatrix = cam.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
    }
    void OnPreRender() {
        GL.SetRevertBackfacing(true);
    }
    void OnPostRender() {
        GL.SetRevertBackfacing(false);
    }
}
