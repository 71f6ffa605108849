using UnityEngine;

/// <summary>
/// Each method snaps the camera to a fixed pose for one phase, with no interpolation.
/// </summary>
public class CameraHandler : MonoBehaviour
{
    /// <summary>
    /// Poses are applied in world space, because position and eulerAngles are set rather than local
    /// values.
    /// </summary>
    public Transform mainCamera; //reference to camera

    [Header("Avatar and Shields Placement")]
    public Vector3 placementPosition; //camera position for placement phase
    public Vector3 placementRotation; //camera rotation for placement phase

    [Header("Phase Gameplay")]
    public Vector3 gameplayPosition; //camera position for gameplay phase
    public Vector3 gameplayRotation; //camera rotation for gameplay phase

    [Header("Avatar Selection")]
    public Vector3 avatarPosition; //camera position for avatar selection phase
    public Vector3 avatarRotation; //camera rotation for avatar selection phase

    [Header("Staff Selection")]
    public Vector3 staffPosition; //camera position for staff selection phase
    public Vector3 staffRotation; //camera rotation for staff selection phase

    [Header("Gear Selection")]
    public Vector3 gearPosition; //camera position for gear selection phase
    public Vector3 gearRotation; //camera rotation for gear selection phase

    /// Actions Buttons Invocations
    public void MoveToPlacement()
    {
        // The rotation fields are Euler angles in degrees and replace the current rotation
        // outright.
        mainCamera.position = placementPosition;
        mainCamera.eulerAngles = placementRotation;
    }

    public void MoveToAvatar()
    {
        mainCamera.position = avatarPosition;
        mainCamera.eulerAngles = avatarRotation;
    }
    
    public void MoveToStaff()
    {
        mainCamera.position = staffPosition;
        mainCamera.eulerAngles = staffRotation;
    }

    public void MoveToGear()
    {
        mainCamera.position = gearPosition;
        mainCamera.eulerAngles = gearRotation;
    }

    public void MoveToGamePlay()
    {
        mainCamera.position = gameplayPosition;
        mainCamera.eulerAngles = gameplayRotation;
    }

    /// End of Action Button Invocations
}
