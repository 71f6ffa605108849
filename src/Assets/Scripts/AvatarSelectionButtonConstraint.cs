/// <summary>
/// Always passes, after setting the warning text.
/// </summary>
public class AvatarSelectionButtonConstraint : ButtonConstraint
{
    public override bool CheckConstraint()
    {
        warningText.text = "Please select avatar";
        return true;
    }
}
