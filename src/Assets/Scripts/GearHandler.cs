/*
 * Spawns the character prefab matching the user's gender and avatar from UserInfo, parents it
 * under this object, and forwards UI calls to that character's Gear component or Animator.
 * UpdateCharactar replaces the character on each call. Every forwarder dereferences charactar, so
 * one must exist before any of them is used.
 */
using UnityEngine;
using Assets.Scripts;

public class GearHandler : MonoBehaviour
{
    public Transform MaleNurse;
    public Transform MaleSuregon;
    public Transform MaleTech;
    public Transform FemaleNurse;
    public Transform FemaleSurgeon;
    public Transform FemaleTech;
    private Transform charactar;
	UserInfo user;
	public Transform spawn;
	public Transform look_at;

	// Start is called before the first frame update
	void Start()
    {
        user = UserInfo.getInstance();
        UpdateCharactar();
    }

    public void UpdateCharactar()
    { 
		//Erase previous charactar if one exists
		if (charactar != null)
		{
			// Unity destroys the old object at the end of the frame; the reference is overwritten
			// by the new instance below.
			Destroy(charactar.gameObject);
		}

		//Initialize charactar based on user chosen avatar
		if (UserInfo.getInstance().getGender() == true)
        {
            if (user.getAvatar() == UserInfo.UserAvatar.Nurse)
            {
                charactar = Instantiate(MaleNurse, spawn.position, spawn.rotation);
            }
            else if (user.getAvatar() == UserInfo.UserAvatar.Techinician)
            {
				charactar = Instantiate(MaleTech, spawn.position, spawn.rotation);
			}
            else if (user.getAvatar() == UserInfo.UserAvatar.Surgeon)
            {
				charactar = Instantiate(MaleSuregon, spawn.position, spawn.rotation);
			}
        }
        else
        {
            if (user.getAvatar() == UserInfo.UserAvatar.Nurse)
            {
				charactar = Instantiate(FemaleNurse, spawn.position, spawn.rotation);
			}
			else if (user.getAvatar() == UserInfo.UserAvatar.Techinician)
			{
				charactar = Instantiate(FemaleTech, spawn.position, spawn.rotation);
			}
			else if (user.getAvatar() == UserInfo.UserAvatar.Surgeon)
			{
				charactar = Instantiate(FemaleSurgeon, spawn.position, spawn.rotation);
			}
		}
		// The character has no parent yet, so this sets a world rotation of -90 degrees about y in
		// place of spawn's rotation. Assigning the parent afterwards keeps that world pose.
		charactar.localEulerAngles = new Vector3(0, -90, 0);
		charactar.name = "Charactar";
        charactar.parent = this.transform;
	}

    #region Animator Setters
    public void changeToTpose(){
		charactar.GetComponent<Animator>().SetTrigger("t-pose");
	}

	public void changeToIdle()
    {
		charactar.GetComponent<Animator>().SetTrigger("idle");
	}
    #endregion

    #region GetCharactar Gear
    /// <summary>
    /// Unity's overloaded equality treats a destroyed object as null, so this is false once the
    /// character is destroyed.
    /// </summary>
    public bool isCharactarAlive(){
		return charactar != null;
	}

	public Gear getCharactarGear(){
		return charactar.GetComponent<Gear>();
	}
	#endregion

	#region Toggle Gear

	/// <summary>
	/// Each forwarder looks up Gear again on every call.
	/// </summary>
	public void toggleProtectiveGloves()
	{
		charactar.GetComponent<Gear>().toggleProtectiveGloves();
	}
	public void toggleRubberGloves()
	{
		charactar.GetComponent<Gear>().toggleRubberGloves();
	}
	public void toggleThyroidShield()
	{
		charactar.GetComponent<Gear>().toggleThyroidShield();
	}
	public void toggleSunglasses()
	{
		charactar.GetComponent<Gear>().toggleSunglasses();
	}
	public void toggleProtectiveGlasses()
	{
		charactar.GetComponent<Gear>().toggleProtectiveGlasses();
	}
	public void toggleCookingApron()
	{
		charactar.GetComponent<Gear>().toggleCookingApron();
	}
	public void toggleLeadApron()
	{
		charactar.GetComponent<Gear>().toggleLeadApron();
	}
	public void toggleHazmatSuit()
	{
		charactar.GetComponent<Gear>().toggleHazmat();
	}
	public void toggleSkirt()
	{
		charactar.GetComponent<Gear>().toggleSkirt();
	}
	public void toggleGonadShield()
	{
		charactar.GetComponent<Gear>().toggleGonadShield();
	}
	public void toggleProtectiveCap()
	{
		charactar.GetComponent<Gear>().toggleProtectiveCap();
	}
	public void toggleHelmet()
	{
		charactar.GetComponent<Gear>().toggleHelmet();
	}
	public void toggleGasMask()
	{
		charactar.GetComponent<Gear>().toggleGasMask();
	}
	public void toggleBoots()
	{
		charactar.GetComponent<Gear>().toggleBoots();
	}
	public void togglePersonalGeiger()
	{
		charactar.GetComponent<Gear>().togglePersonalGeiger();
	}
	public void toggleBigGeiger()
	{
		charactar.GetComponent<Gear>().toggleBigGeiger();
	}
	#endregion
}
