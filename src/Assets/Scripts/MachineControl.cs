/*
 * Drives a C-arm model toward angles and a plate offset picked from integer tables supplied by
 * init. Buttons move or set indices into those tables. Each Update then rotates the two pivot
 * transforms and slides the plate a speed-limited step toward the chosen values, snapping onto the
 * target once a step passes it. The configuration decides which transform (carm or armbase)
 * carries each rotation, about which local axis, and how the whole machine root is turned. The
 * getters report the selected angles split by sign and the plate's travel as a percentage.
 */
using System.Linq;
using UnityEngine;
/// <summary>
/// Controls the C-arm machine.
/// Here we have the ability ot rotate the PDC on a horizontal and vertital axis aswell as adjust the
/// image plate in the vertical direction.
/// </summary>
public class MachineControl : MonoBehaviour
{
    


    /// <summary>
    /// Selects one of three mountings; SetDirections turns this into a root orientation, a pivot
    /// assignment and axis vectors.
    /// </summary>
    public enum Configuration
    {
        Head,
        Left,
        Right
    }

    [Header("Machine Parts")]
    public Transform carm;
    public Transform armbase;
    public Transform plate;

    /// <summary>
    /// Unit axis that both scales the vertical target into Euler angles and signs each rotation
    /// step; assigned by SetDirections.
    /// </summary>
    private Vector3 verticalDir;//el+
    private Vector3 horizontalDir;//az+
    /// <summary>
    /// Each pivot is either carm or armbase, depending on config.
    /// </summary>
    private Transform horizontalPivot;
    private Transform verticalPivot;


    /// <summary>
    /// Captured in Start and restored by SetConfiguration so that a new mounting starts from the
    /// unrotated pose.
    /// </summary>
    private Vector3 originalPlatePosition;//original position of the plate with no rotation
    private Vector3 originalCArmRotation;//original rotation of the c-arm with no configuration
    private Vector3 originalArmBaseRotation;//orignial arm base rotation with no configuration



    [Header("CArm Attributes")]

    public float raoSpeed = 40f;
    public float cranSpeed = 40f;
    public float machineSpeed = 5f;//the speed during a whole machine rotation

    [Header("Image Intensifier Attributes")]

    public float plateSpeed = 5f;//ant/into the table speed of the machine
    /// <summary>
    /// Local z distance between 0% and 100% SID; the plate only moves toward lower z from its
    /// original position.
    /// </summary>
    public float plateRange = 1f;//the travel range of the plate


  

    /// <summary>
    /// These targets are indices into the possible* tables, not angles, so stepping moves one table
    /// entry at a time.
    /// </summary>
    private int targetVerticalIdx;//where we want to be on the PDC
    private int targetHorizontalIdx;//where we want to be on the PDC
    private int targetSID;//where we want the plate to be
    /// <summary>
    /// Each starts as a single zero entry, so Update can index them at 0 before init supplies real
    /// tables.
    /// </summary>
    private int[] possibleRAO = new int[1];
    private int[] possibleCaud = new int[1];
    private int[] possibleSID = new int[1];
    /// <summary>
    /// Left unset, this is Head, the first enum member, until SetConfiguration runs.
    /// </summary>
    private Configuration config;
    /// <summary>
    /// Static, so it is shared by every instance; it reverses the sign of RAO table values before
    /// they become pivot angles, while vertical angles are used unflipped.
    /// </summary>
    public static int horizontal_flip = -1;
    /// <summary>
    /// Percentage of plate travel from maxPosition, recomputed every frame by UpdatePlatePosition.
    /// </summary>
    private int currPlatePosition;

    private void Start()
    {
        // The originals below are read from carm, armbase and plate, which SetDirections leaves
        // untouched; it only orients the root transform.
        SetDirections();
        originalPlatePosition = plate.localPosition;
        originalCArmRotation = carm.localEulerAngles;
        originalArmBaseRotation = armbase.localEulerAngles;
    }

    /// <summary>
    /// The arrays are kept as given, not copied.
    /// </summary>
    public void init(int[] rao, int[] caud, int[] sid)
    {
        possibleRAO = rao;
        possibleCaud = caud;
        possibleSID = sid;
        
        // Starts at the middle entry; for example, lengths 5 and 4 both give index 2. SID starts
        // at the first entry.
        targetHorizontalIdx = possibleRAO.Length / 2;
        targetVerticalIdx = possibleCaud.Length / 2;
        targetSID = 0;

    }

    private void Update()
    {
        UpdateMachineRotation();
        UpdatePlatePosition();
    }

    public void UpdateLAO()
    {
        // Clamped at 0, so repeated presses at the end of the table do nothing.
        targetHorizontalIdx = Mathf.Max(targetHorizontalIdx - 1,0);
    }

    public void UpdateRAO()
    {
        targetHorizontalIdx = Mathf.Min(targetHorizontalIdx + 1, possibleRAO.Length-1);
    }

    public void SetNeutralRAO()
    {
        // indexOf returns 0 when no entry equals 0, so a table without a zero falls back to its
        // first entry.
        targetHorizontalIdx = indexOf(possibleRAO, 0);
    }

    public void SetLAO()
    {
        // LAO is taken as the smallest (most negative) table value; SetRAO uses the largest.
        int val = possibleRAO.Min();
        targetHorizontalIdx = indexOf(possibleRAO, val);
    }

    public void SetRAO()
    {
        int val = possibleRAO.Max();
        targetHorizontalIdx = indexOf(possibleRAO, val);
    }
    public void SetCaud()
    {
        // Caudal is the largest vertical value and cranial the smallest, matching getCaud and
        // getCran.
        int val = possibleCaud.Max();
        targetVerticalIdx = indexOf(possibleCaud, val);
        
    }

  
    public void SetNeutralCran()
    {
      targetVerticalIdx = indexOf(possibleCaud, 0);
    }

    public void SetCran()
    {
        int val = possibleCaud.Min();
        targetVerticalIdx = indexOf(possibleCaud, val);
    }

    public void UpdateCran()
    {
        targetVerticalIdx = Mathf.Max(targetVerticalIdx - 1, 0);
    }

    public void UpdateCaud()
    {
        targetVerticalIdx = Mathf.Min(targetVerticalIdx + 1, possibleCaud.Length - 1);
    }

    public void IncreaseSID()
    {
        // IncreaseSID moves the index toward 0 and DecreaseSID toward the last entry; the plate
        // offset follows whatever percentage sits at that index.
        targetSID = Mathf.Max(targetSID - 1, 0);
    }

    public void DecreaseSID()
    {
        targetSID = Mathf.Min(targetSID + 1, possibleSID.Length - 1);
    }


    private void UpdateMachineRotation()
    {

        // Example: RAO value 30 with horizontal_flip -1 gives a target of -30 degrees about
        // horizontalDir.
        float targetAngleHorizontal = possibleRAO[targetHorizontalIdx] * horizontal_flip;
        Vector3 azVec = horizontalDir * targetAngleHorizontal;
        float currEulerAngleHorizontal = GetHorizontalEuler();
        
        //correct  negative
        if (currEulerAngleHorizontal > 180)
        {
          currEulerAngleHorizontal -= 360;
        }

        //if we are above the angle coner CW
        if ((currEulerAngleHorizontal > targetAngleHorizontal) && (currEulerAngleHorizontal - targetAngleHorizontal > 0.001))
        {
            horizontalPivot.Rotate(horizontalDir * -1f * raoSpeed * Time.deltaTime);
            // Snap test in raw 0–360 terms: target -30 and a step from 330.5 to 329.7 fall below
            // 330, so the pivot is set exactly to -30. A positive target overshot from above fails
            // this test and is caught next frame by the opposite branch.
            if (GetHorizontalEuler() < 360 + targetAngleHorizontal && GetHorizontalEuler() > 180)
            {
                // This assigns all three local Euler angles, so components off the pivot axis are
                // zeroed.
                horizontalPivot.localEulerAngles = azVec;
            }

        }
        //if we are below the angle corner CCW
        else if ((currEulerAngleHorizontal < targetAngleHorizontal) && (targetAngleHorizontal - currEulerAngleHorizontal > 0.001))
        {
            horizontalPivot.Rotate(horizontalDir * 1f * raoSpeed * Time.deltaTime);
            if (GetHorizontalEuler() > targetAngleHorizontal && GetHorizontalEuler() < 180)
            {
                horizontalPivot.localEulerAngles = azVec;
            }

        }


        // The vertical target uses the table value directly, with no flip.
        float targetAngleVertical =possibleCaud[targetVerticalIdx];
        Vector3 elVec =  verticalDir * targetAngleVertical;
        float currEulerAngleVertical = GetVerticalEuler();

        //correct negative
        if (currEulerAngleVertical > 180)
        {
            currEulerAngleVertical -= 360;
        }
        //if we are above the angle coner CW
        if ((currEulerAngleVertical > targetAngleVertical) && (currEulerAngleVertical - targetAngleVertical > 0.001))
        {
            verticalPivot.Rotate(verticalDir * -1f * cranSpeed * Time.deltaTime);
            if (GetVerticalEuler() < 360 + targetAngleVertical && GetVerticalEuler() > 180)
            {
                verticalPivot.localEulerAngles = elVec;
            }
        }
        //if we are below the angle corner CCW
        else if ((currEulerAngleVertical < targetAngleVertical) && (targetAngleVertical - currEulerAngleVertical > 0.001))
        {
            verticalPivot.Rotate(verticalDir * 1f * cranSpeed * Time.deltaTime);
            if (GetVerticalEuler() > targetAngleVertical && GetVerticalEuler() < 180)
            {
                verticalPivot.localEulerAngles = elVec;
            }
        }

    }

    private void UpdatePlatePosition()
    {
        float minPosition = originalPlatePosition.z - plateRange;
        float maxPosition = originalPlatePosition.z;
        // Example: plateRange 1 and SID value 40 give a target z of original.z - 0.4.
        float targetSIDPosition = originalPlatePosition.z - plateRange * (possibleSID[targetSID] / 100f);
        Vector3 azVec = new Vector3(plate.localPosition.x, plate.localPosition.y, targetSIDPosition);
        
        //if the target is further up than the actual position
        if ((plate.localPosition.z > azVec.z) && (plate.localPosition.z - azVec.z > 0.001))
        {
            plate.Translate(new Vector3(0, 0, -1f) * plateSpeed * Time.deltaTime);
            if (plate.localPosition.z < azVec.z)
            {
                plate.localPosition = azVec;
            }

        }
        //if the target is further down than the actual position
        else if ((plate.localPosition.z < azVec.z) && (azVec.z - plate.localPosition.z > 0.001))
        {
            plate.Translate(new Vector3(0, 0, 1f) * plateSpeed * Time.deltaTime);
            if (plate.localPosition.z > azVec.z)
            {
                plate.localPosition = azVec;
            }

        }
        
        // Maps z back to a percentage: z = original.z - 0.4 gives (-0.4)/(-1)*100 = 40.
        currPlatePosition = (int)Mathf.Round(((plate.localPosition.z - maxPosition) / (minPosition - maxPosition))*100);
    }

    private void SetDirections()
    {
        // Head rotates armbase about its local y for horizontal and carm about x for vertical.
        // Left and Right swap the pivots and use opposite axis signs.
        switch (config)
        {
            case Configuration.Head:
                transform.localEulerAngles = new Vector3(-90, 0, 0); //rotate forward 90 degrees
                horizontalPivot = armbase;
                verticalPivot = carm;
                horizontalDir = new Vector3(0, 1, 0);
                verticalDir = new Vector3(1, 0, 0);

                break;
            case Configuration.Left:
                transform.localEulerAngles = new Vector3(-90, 90, 0); //rotate forward 90 degrees, then 90 to the left.
                horizontalPivot = carm;
                verticalPivot = armbase;
                horizontalDir = new Vector3(1, 0, 0);
                verticalDir = new Vector3(0, -1, 0);

                break;
            case Configuration.Right:
                transform.localEulerAngles = new Vector3(-90, -90, 0); //rotate forward 90 degrees, then 90 to the right.
                horizontalPivot = carm;
                verticalPivot = armbase;
                horizontalDir = new Vector3(-1, 0, 0);
                verticalDir = new Vector3(0, 1, 0);

                break;
        }
    }


    /// <summary>
    /// The Left reading is mirrored (360 - y) because its verticalDir points along -y; this makes
    /// the value grow when the pivot turns along verticalDir. GetHorizontalEuler mirrors Right the
    /// same way.
    /// </summary>
    public float GetVerticalEuler()
    {
        switch (config)
        {
            case Configuration.Head:
                return (carm.localEulerAngles.x);
            case Configuration.Right:
                return (armbase.localEulerAngles.y);
            case Configuration.Left:
                return 360-(armbase.localEulerAngles.y);
            default:
                return 0;
        }
    }
    public float GetHorizontalEuler()
    {
        switch (config)
        {
            case Configuration.Head:
                return (armbase.localEulerAngles.y);
            case Configuration.Right:
                return (360 - carm.localEulerAngles.x);
            case Configuration.Left:
                return (carm.localEulerAngles.x);
            default:
                return 0;
        }
    }
    public int GetPlatePosition()
    {
        return currPlatePosition;
    }



    /// <summary>
    /// Values other than 2 or 3 select Head.
    /// </summary>
    public void SetConfiguration(int index)
    {
         switch (index)
        {
            case 1:
                config = Configuration.Head;
                break;
            case 2:
                config = Configuration.Left;
                break;
            case 3:
                config = Configuration.Right;
                break;
            default:
                config = Configuration.Head;
                break;
        }

        //reset the machine. We want to reset the transforms that get changed
        carm.localEulerAngles = originalCArmRotation;
        armbase.localEulerAngles = originalArmBaseRotation;
        plate.transform.localPosition= originalPlatePosition;
        // Runs after the reset so that the new root orientation applies to the unrotated parts.
        // Targets are kept, so the next Update drives toward them about the new axes.
        SetDirections();
    }


    /// <summary>
    /// Indices are stored without clamping, so they must lie inside the tables. The SID is looked
    /// up by value, and an unknown percentage falls back to index 0.
    /// </summary>
    public void ResetMachine(int verticalIndex, int horizontalIndex, int percentSID)
    {
        targetVerticalIdx = verticalIndex;
        targetHorizontalIdx = horizontalIndex;
        targetSID = indexOf(possibleSID, percentSID);
        
    }

    /// <summary>
    /// Returns the first matching position, or 0 when nothing matches, including for an empty
    /// array.
    /// </summary>
    private int indexOf(int[] array, int value)
    {
        for (int index = 0; index < array.Length; index++)
        {
            if (array[index] == value)
            {
                return index;
            }
        }

        return 0;
    }

    /// <summary>
    /// These getters split the current target by sign. LAO and cranial come back as negative
    /// numbers or 0; RAO and caudal come back as positive numbers or 0.
    /// </summary>
    public int getLAO()
    {
        int laoAmount=possibleRAO[targetHorizontalIdx];
        if (laoAmount < 0)
        {
            return laoAmount;
        }
        return 0;
    }

    public int getRAO()
    {
        int raoAmount = possibleRAO[targetHorizontalIdx];
        if (raoAmount > 0)
        {
            return raoAmount;
        }
        return 0;
    }

    public int getCran()
    {
        int cranAmount = possibleCaud[targetVerticalIdx];
        if (cranAmount < 0)
        {
            return cranAmount;
        }
        return 0;
    }

    public int getCaud()
    {
        int caudAmount = possibleCaud[targetVerticalIdx];
        if (caudAmount > 0)
        {
            return caudAmount;
        }
        return 0;
    }
}
