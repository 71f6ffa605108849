/*
 * Blocks progress until both shields are placed, checking the table shield first; a location of -1
 * means unplaced and sets the warning text.
 */
using UnityEngine;

public class ShieldPlacementButtonConstraint : ButtonConstraint
{
    public override bool CheckConstraint()
    {
        if (user.getTableShieldLocation() == -1)
        {
            warningText.text = "Please place the table shield";
            return false;
        }

        if (user.getCeilingShieldLocation() == -1)
        {
            warningText.text = "Please place the ceiling shield";
            return false;
        }

        return true;
    }
}
