/*
 * Bends three joints about their local z axis together from one height value, keeping each joint's
 * starting x and y angles. Start fixes each joint's z range, captures x and y, then applies the
 * midpoint 0.5.
 */
using UnityEngine;

public class CeilingShieldHeightAdjuster : MonoBehaviour {

    [Header("Joints")]
    public Transform joint1;
    public Transform joint2;
    public Transform joint3;

    private float joint1Min;
    private float joint1Max;
    
    private float joint1x;
    private float joint1y;

    private float joint2Min;
    private float joint2Max;

    private float joint2x;
    private float joint2y;

    private float joint3Min;
    private float joint3Max;

    private float joint3x;
    private float joint3y;

    void Start () {
        joint1Min = -90;
        joint1Max = -40;
        joint1x = joint1.localRotation.eulerAngles.x;
        joint1y = joint1.localRotation.eulerAngles.y;

        joint2Min = -90;
        joint2Max = -160;
        joint2x = joint2.localRotation.eulerAngles.x;
        joint2y = joint2.localRotation.eulerAngles.y;

        joint3Min = 0;
        joint3Max = 30;
        joint3x = joint3.localRotation.eulerAngles.x;
        joint3y = joint3.localRotation.eulerAngles.y;

        AdjustHeight(0.5f);
    }

    /// <summary>
    /// Mathf.Lerp clamps height to 0..1; e.g. 0.5 gives z angles of -65, -125 and 15 for joints 1
    /// to 3. Joint 2 turns toward more negative z as height grows, since its max is below its min.
    /// </summary>
    public void AdjustHeight(float height)
    {
        // manipulate joint 1
        joint1.localRotation = Quaternion.Euler(joint1x, joint1y, Mathf.Lerp(joint1Min, joint1Max, height));

        // manipulate joint 2
        joint2.localRotation = Quaternion.Euler(joint2x, joint2y, Mathf.Lerp(joint2Min, joint2Max, height));

        // manipulated joint 3
        joint3.localRotation = Quaternion.Euler(joint3x, joint3y, Mathf.Lerp(joint3Min, joint3Max, height));
    }

}
