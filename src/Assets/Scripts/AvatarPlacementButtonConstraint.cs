/// <summary>
/// This class is an extension of ButtonConstraint. In particular, it will check if a 
/// user has placed their avatar to ensure the appropriate transition occurs when a 
/// button constraint is set
/// </summary>
public class AvatarPlacementButtonConstraint : ButtonConstraint
{
    public override bool CheckConstraint()
    {
        warningText.text = "Please place your avatar";
        // -1 means no avatar has been placed yet.
        return (user.getAvatarLocation() != -1);
    }
}
