/*
 * Tracks which outfit pieces a character wears with is* flags, each paired with a child GameObject
 * that is shown or hidden with it. Each public toggle flips one piece. Some also swap base body
 * parts (hands, legs, body, cap, glasses) or enforce exclusions by switching other pieces off.
 * Most exclusions set the isOn of a UI Toggle found by name in the scene instead of calling the
 * other method directly. The other piece therefore changes only if that Toggle's onValueChanged
 * handler calls the matching toggle method. toggleAll copies visible state from another character.
 */
using Assets.Scripts;
using UnityEngine;

public class Gear : MonoBehaviour
{
	public bool isProtectiveGloves;
	public bool isRubberGloves;
	public bool isThyroidShield;
	public bool isSkirt;
	public bool isProtectiveCap;
	public bool isHelmet;
	public bool isGasMask;
	public bool isBoots;
	public bool isPersonalGeiger;
	public bool isBigGeiger;
	public bool isLeadApron;
	public bool isHazmat;
	public bool isCookingApron;
	public bool isGonadShield;
	public bool isProtectiveGlasses;
	public bool isSunglasses;

	/// <summary>
	/// Base body parts start shown; these flags track them as pieces cover them.
	/// </summary>
	public bool isHands = true;
	public bool isNormalLegs = true;
	public bool isBody = true;
	public bool isNormalCap = true;
	public bool isNormalGlasses = true;

	public GameObject ProtectiveGloves;
	public GameObject RubberGloves;
	public GameObject ThyroidShield;
	public GameObject Skirt;
	public GameObject ProtectiveCap;
	public GameObject Helmet;
	public GameObject GasMask;
	public GameObject Boots;
	public GameObject PersonalGeiger;
	public GameObject BigGeiger;
	public GameObject LeadApron;
	public GameObject Hazmat;
	public GameObject CookingApron;
	public GameObject GonadShield;
	public GameObject ProtectiveGlasses;
	public GameObject SunGlasses;
	public GameObject Hands;
	public GameObject LegsNomral;
	public GameObject LegsForBoots;
	public GameObject Body;
	public GameObject NormalCap;
	public GameObject NormalGlasses;

	/// <summary>
	/// Only the GameObjects' active states are copied; this instance's is* flags are left
	/// unchanged. other must carry a Gear component.
	/// </summary>
	public void toggleAll(Transform other)
	{
		Gear gear = other.GetComponent<Gear>();

		ProtectiveGloves.SetActive(gear.ProtectiveGloves.activeSelf);
		RubberGloves.SetActive(gear.RubberGloves.activeSelf);
		ThyroidShield.SetActive(gear.ThyroidShield.activeSelf);
		Skirt.SetActive(gear.Skirt.activeSelf);
		ProtectiveCap.SetActive(gear.ProtectiveCap.activeSelf);
		Helmet.SetActive(gear.Helmet.activeSelf);
		GasMask.SetActive(gear.GasMask.activeSelf);
		Boots.SetActive(gear.Boots.activeSelf);
		PersonalGeiger.SetActive(gear.PersonalGeiger.activeSelf);
		BigGeiger.SetActive(gear.BigGeiger.activeSelf);
		LeadApron.SetActive(gear.LeadApron.activeSelf);
		Hazmat.SetActive(gear.Hazmat.activeSelf);
		CookingApron.SetActive(gear.CookingApron.activeSelf);
		GonadShield.SetActive(gear.GonadShield.activeSelf);
		ProtectiveGlasses.SetActive(gear.ProtectiveGlasses.activeSelf);
		SunGlasses.SetActive(gear.SunGlasses.activeSelf);
		Hands.SetActive(gear.Hands.activeSelf);
		LegsNomral.SetActive(gear.LegsNomral.activeSelf);
		LegsForBoots.SetActive(gear.LegsForBoots.activeSelf);
		Body.SetActive(gear.Body.activeSelf);
		NormalCap.SetActive(gear.NormalCap.activeSelf);
		NormalGlasses.SetActive(gear.NormalGlasses.activeSelf);
	}

	public void toggleProtectiveGloves()
	{
		// Hands hide when the first glove type goes on and reappear when the last comes off,
		// because toggleHands runs only while the other type is not worn. With no gloves, putting
		// on protective gloves hides the hands; adding rubber gloves then leaves them hidden.
		if (!isRubberGloves) toggleHands();
		if (isProtectiveGloves)
		{
			ProtectiveGloves.SetActive(false);
			isProtectiveGloves = false;
		}
		else
		{
			ProtectiveGloves.SetActive(true);
			isProtectiveGloves = true;
		}
	}

	public void toggleRubberGloves()
	{
		if (!isProtectiveGloves) toggleHands();
		if (isRubberGloves)
		{
			RubberGloves.SetActive(false);
			isRubberGloves = false;
		}
		else
		{
			RubberGloves.SetActive(true);
			isRubberGloves = true;
		}
	}

	private void toggleHands()
	{
		if(isHands){
			Hands.SetActive(false);
			isHands = false;
		}else{
			Hands.SetActive(true);
			isHands = true;
		}
	}

	public void toggleThyroidShield()
	{
		if (isThyroidShield)
		{
			ThyroidShield.SetActive(false);
			isThyroidShield = false;
		}
		else
		{
			ThyroidShield.SetActive(true);
			isThyroidShield = true;
		}
	}

	public void toggleSkirt()
	{
		if (isSkirt)
		{
			Skirt.SetActive(false);
			isSkirt = false;
		}
		else
		{
			// The skirt cannot be worn with the cooking apron or the hazmat suit.
			if (isCookingApron)
			{
				// Find returns null when no active object has this name, and GetComponent then
				// throws; the null check covers only a missing Toggle component.
				var cookingToggle = UnityEngine.GameObject.Find("Cooking Apron Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (cookingToggle != null)
				{
					cookingToggle.isOn = false;
				}
			}
			if(isHazmat){
				var hazmatToggle = UnityEngine.GameObject.Find("Hazmat Suit Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (hazmatToggle != null)
				{
					hazmatToggle.isOn = false;
				}
			}
			Skirt.SetActive(true);
			isSkirt = true;
		}
	}

	public void toggleProtectiveCap()
	{
		if (isProtectiveCap)
		{
			ProtectiveCap.SetActive(false);
			isProtectiveCap = false;
		}
		else
		{
			ProtectiveCap.SetActive(true);
			isProtectiveCap = true;
		}
	}

	public void toggleHelmet()
	{
		if (isHelmet)
		{
			Helmet.SetActive(false);
			isHelmet = false;
		}
		else
		{
			Helmet.SetActive(true);
			isHelmet = true;
		}
	}

	public void toggleGasMask()
	{
		if (isGasMask)
		{
			GasMask.SetActive(false);
			// Taking the mask off re-shows the normal glasses that putting it on hid.
			NormalGlasses.SetActive(true);
			isGasMask = false;
		}
		else
		{
            // Only one of the two glasses types is cleared here; disableCurrGlasses already keeps
            // at most one of them worn.
            if (isSunglasses)
            {
				var sunGlassesToggle = UnityEngine.GameObject.Find("Sunglasses Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (sunGlassesToggle != null)
				{
					sunGlassesToggle.isOn = false;
				}
			}else if (isProtectiveGlasses)
			{
				var protectiveGlassesToggle = UnityEngine.GameObject.Find("Protective Glasses Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (protectiveGlassesToggle != null)
				{
					protectiveGlassesToggle.isOn = false;
				}
			}
			NormalGlasses.SetActive(false);
			GasMask.SetActive(true);
			isGasMask = true;
		}
	}

	public void toggleBoots()
	{
		// Boots swap the normal leg model for the boot one. toggleLegs runs on every call, so
		// isNormalLegs flips together with isBoots.
		toggleLegs();
		if (isBoots)
		{
			// Removing boots while the hazmat suit is on also takes the suit off through its
			// Toggle.
			if (isHazmat)
			{
				var hazmatToggle = UnityEngine.GameObject.Find("Hazmat Suit Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (hazmatToggle != null)
				{
					hazmatToggle.isOn = false;
				}
			}
			Boots.SetActive(false);
			isBoots = false;
		}
		else
		{
			Boots.SetActive(true);
			isBoots = true;
		}
	}

	public void togglePersonalGeiger()
	{
		if (isPersonalGeiger)
		{
			PersonalGeiger.SetActive(false);
			isPersonalGeiger = false;
		}
		else
		{
			PersonalGeiger.SetActive(true);
			isPersonalGeiger = true;
		}
	}

	public void toggleBigGeiger()
	{
		if (isBigGeiger)
		{
			BigGeiger.SetActive(false);
			isBigGeiger = false;
		}
		else
		{
			BigGeiger.SetActive(true);
			isBigGeiger = true;
		}
	}

	public void toggleHazmat()
	{
		// toggleAllLegs reads isHazmat before it is updated. While putting the suit on, with the
		// flag still false, both calls hide both leg models. While taking it off, with the flag
		// still true, both calls show the model that isNormalLegs selects.
		toggleAllLegs();
		if (isHazmat)
		{
			Hazmat.SetActive(false);
			Body.SetActive(true);
			NormalGlasses.SetActive(true);
			NormalCap.SetActive(true);
			// The suit comes with boots: putting it on turns the Boots Toggle on when none are
			// worn, and taking it off turns that Toggle off.
			UnityEngine.GameObject.Find("Boots Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			toggleAllLegs();
			isHazmat = false;
		}
		else
		{
			// The suit excludes the thyroid shield and skirt. Unlike most lookups here, these have
			// no null check on the Toggle.
			if (isThyroidShield)
			{
				UnityEngine.GameObject.Find("Thyroid Shield Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			}
			if (isSkirt)
			{
				UnityEngine.GameObject.Find("Skirt Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
			}
			Body.SetActive(false);
			NormalCap.SetActive(false);
			NormalGlasses.SetActive(false);
			if(!isBoots){
				UnityEngine.GameObject.Find("Boots Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			}
			Hazmat.SetActive(true);
			toggleAllLegs();
			isHazmat = true;
		}
	}

	/// <summary>
	/// Sets rather than flips. With isHazmat true, it shows whichever leg model isNormalLegs
	/// selects without hiding the other; otherwise it hides both.
	/// </summary>
	private void toggleAllLegs()
	{
		if (isHazmat)
        {
			if (isNormalLegs)
			{
				LegsNomral.SetActive(true);
			}
			else
			{
				LegsForBoots.SetActive(true);
			}
		}else
		{
			LegsNomral.SetActive(false);
			LegsForBoots.SetActive(false);
		}
	}

	/// <summary>
	/// Flips between the normal and boot leg models and keeps isNormalLegs in step.
	/// </summary>
	private void toggleLegs(){
		if(isNormalLegs){
			LegsNomral.SetActive(false);
			LegsForBoots.SetActive(true);
			isNormalLegs = false;
		}else{
			LegsNomral.SetActive(true);
			LegsForBoots.SetActive(false);
			isNormalLegs = true;
		}
	}

	public void toggleLeadApron()
	{
		if (isLeadApron)
		{
			LeadApron.SetActive(false);
			isLeadApron = false;
		}
		else
		{
			LeadApron.SetActive(true);
			isLeadApron = true;
		}
	}
	public void toggleCookingApron()
	{
		if (isCookingApron)
		{
			CookingApron.SetActive(false);
			isCookingApron = false;
		}
		else
		{
			// The cooking apron excludes the gonad shield and skirt. Those two in turn clear the
			// apron, so both sides of each pair enforce it.
			if (isGonadShield)
			{
				var gonadToggle = UnityEngine.GameObject.Find("Gonad Shield Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (gonadToggle != null)
				{
					gonadToggle.isOn = false;
				}
			}
			if (isSkirt)
			{
				var skirtToggle = UnityEngine.GameObject.Find("Skirt Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (skirtToggle != null)
				{
					skirtToggle.isOn = false;
				}
			}
			CookingApron.SetActive(true);
			isCookingApron = true;
		}
	}

	
	public void toggleSunglasses()
    {
        if (isSunglasses)
        {
			SunGlasses.SetActive(false);
			isSunglasses = false;
		}
        else
        {
            if (isGasMask)
            {
				var gasMaskToggle = UnityEngine.GameObject.Find("Gas Mask Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (gasMaskToggle != null)
                {
					gasMaskToggle.isOn = false;
				}
            }
			// Clears both glasses types, so any worn pair is replaced. It sets the flags directly,
			// so the glasses Toggles' isOn values are not updated.
			disableCurrGlasses();
			SunGlasses.SetActive(true);
			isSunglasses = true;
		}
    }

	public void toggleProtectiveGlasses()
	{
		if (isProtectiveGlasses)
		{
			ProtectiveGlasses.SetActive(false);
			isProtectiveGlasses = false;
		}
		else
		{
			if (isGasMask)
			{
				var gasMaskToggle = UnityEngine.GameObject.Find("Gas Mask Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (gasMaskToggle != null)
				{
					gasMaskToggle.isOn = false;
				}
			}
			disableCurrGlasses();
			ProtectiveGlasses.SetActive(true);
			isProtectiveGlasses = true;
		}
	}

	private void disableCurrGlasses(){
		ProtectiveGlasses.SetActive(false);
		isProtectiveGlasses = false;
		SunGlasses.SetActive(false);
		isSunglasses = false;
	}

    public void toggleGonadShield()
    {
        if (isGonadShield)
        {
			GonadShield.SetActive(false);
			isGonadShield = false;
		}
        else
        {
            // Mirrors the exclusion in toggleCookingApron.
            if(isCookingApron){
				var CookingApronToggle = UnityEngine.GameObject.Find("Cooking Apron Toggle").GetComponent<UnityEngine.UI.Toggle>();
				if (CookingApronToggle != null)
                {
					CookingApronToggle.isOn = false;
				}
            }
			GonadShield.SetActive(true);
			isGonadShield = true;
		}
    }
}
