using UnityEngine;

/// <summary>
/// The flags are static so other scripts can poll them through the static getters without a
/// reference to this component. Every instance writes to the same flags.
/// </summary>
public class MenuInput : MonoBehaviour
{

    static bool isCran;
    static bool isCaud;
    static bool isRao;
    static bool isLao;
    static bool isResetArm;
    static bool isResetPlate;
    static bool isResetBed;
    static bool isResetMachine;
    static bool isFurther;
    static bool isCloser;
    static bool isFurtherBed;
    static bool isCloserBed;
    static bool isFurtherMachine;
    static bool isCloserMachine;

    /// <summary>
    /// Data that stores pressed buttons for resets
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool ResetArm()
    {
        return isResetArm;
    }

    /// <summary>
    /// A flag is cleared only by its matching unPress call; nothing clears it per frame, so a
    /// missed release leaves it set.
    /// </summary>
    public void pressResetArm()
    {
        isResetArm = true;
    }
    public void unPressResetArm()
    {
        isResetArm = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for resets
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool ResetBed()
    {
        return isResetBed;
    }

    public void pressResetBed()
    {
        isResetBed = true;
    }
    public void unPressResetBed()
    {
        isResetBed = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for resets
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool ResetMachine()
    {
        return isResetMachine;
    }

    public void pressResetMachine()
    {
        isResetMachine = true;
    }
    public void unPressResetMachine()
    {
        isResetMachine = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for resets
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool ResetPlate()
    {
        return isResetPlate;
    }

    public void pressResetPlate()
    {
        isResetPlate = true;
    }
    public void unPressResetPlate()
    {
        isResetPlate = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool Cranial()
    {
        return isCran;
    }

    public void RotateCran()
    {
        isCran = true;
    }

    public void UnRotateCran()
    {
        isCran = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool Caudial()
    {
        return isCaud;
    }
    public void RotateCaud()
    {
        isCaud = true;
    }

    public void UnRotateCaud()
    {
        isCaud = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool Raotial()
    {
        return isRao;
    }

    public void RotateRao()
    {
        isRao = true;
    }

    public void UnRotateRao()
    {
        isRao = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool Laotial()
    {
        return isLao;
    }

    public void RotateLao()
    {
        isLao = true;
    }

    public void UnRotateLao()
    {
        isLao = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool PlateFurther()
    {
        return isFurther;
    }

    /// <summary>
    /// Nothing stops the Further and Closer flags from being true at the same time, so readers must
    /// decide which one wins.
    /// </summary>
    public void plateFurtherButton()
    {
        isFurther = true;
    }

    public void unPlateFurtherButton()
    {
        isFurther = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool PlateCloser()
    {
        return isCloser;
    }

    public void plateCloserButton()
    {
        isCloser = true;
    }

    public void unPlateCloserButton()
    {
        isCloser = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool BedCloser()
    {
        return isCloserBed;
    }

    public void bedCloserButton()
    {
        isCloserBed = true;
    }

    public void unBedCloserButton()
    {
        isCloserBed = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool BedFurther()
    {
        return isFurtherBed;
    }
    public void bedFurtherButton()
    {
        isFurtherBed = true;
    }
    public void unBedFurtherButton()
    {
        isFurtherBed = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool MachineCloser()
    {
        return isCloserMachine;
    }

    public void machineCloserButton()
    {
        isCloserMachine = true;
    }

    public void unMachineCloserButton()
    {
        isCloserMachine = false;
    }

    /// <summary>
    /// Data that stores pressed buttons for directional movement
    /// </summary>
    /// <returns>Returns if the button is pressed down</returns>
    public static bool MachineFurther()
    {
        return isFurtherMachine;
    }

    public void machineFurtherButton()
    {
        isFurtherMachine = true;
    }

    public void unMachineFurtherButton()
    {
        isFurtherMachine = false;
    }
}
