/*
 * Instantiates a copy of a location model at each position of a configured set, choosing the set
 * by LocationName. Start finds a DragNDropLocations child beside this object, or one level higher,
 * then picks a subgroup and a position dictionary: avatar locations depend on the user's chosen
 * avatar, while table and ceiling shields each have one set. Each copy is named LocationName plus
 * a 1-based counter, parented under that subgroup and given its layer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// This script handles the dynamic creation of the possible placmeent locations for shields and avatars.
/// </summary>
public class CreateLocations : MonoBehaviour {
    /// <summary>
    /// The model that is instantiated for each location.
    /// </summary>
    public Transform LocationModel;

    private Transform DragNDropLocations;

    /// <summary>
    /// Name prefix of the created locations, without any "Locations" suffix.
    /// </summary>
    public string LocationName;

    /// <summary>
    /// Only the keys are read here, as spawn positions.
    /// </summary>
    private Dictionary<Vector3, int> locations; 

	// Use this for initialization
	void Start () {
        //set the dragndroplocations transform for each shield
        if(transform.parent.Find("DragNDropLocations")!=null)
        {
            DragNDropLocations = transform.parent.Find("DragNDropLocations").transform;
        } else
        {
            DragNDropLocations = transform.parent.parent.Find("DragNDropLocations").transform;
        }
        // LocationName must match one of these cases, and the avatar one of the three listed, or
        // locations is still null when the loop runs.
        switch (LocationName)
        {
            case "AvatarLocation":
                Assets.Scripts.UserInfo.UserAvatar avatar = Assets.Scripts.UserInfo.getInstance().getAvatar();
                
                DragNDropLocations = DragNDropLocations.Find("AvatarLocations").transform;
                switch (avatar){
                    case Assets.Scripts.UserInfo.UserAvatar.Nurse:
                        locations = Assets.Scripts.GameData.GetInstance().getNurseLocAsVector();
                        break;
                    case Assets.Scripts.UserInfo.UserAvatar.Techinician:
                        locations = Assets.Scripts.GameData.GetInstance().getTechnicianLocAsVector();
                        break;
                    case Assets.Scripts.UserInfo.UserAvatar.Surgeon:
                        locations = Assets.Scripts.GameData.GetInstance().getSurgeonLocAsVector();
                        break;
                }
                break;
            case "TableShieldLocation":
                DragNDropLocations = DragNDropLocations.Find("TableShieldLocations").transform;
                locations = Assets.Scripts.GameData.GetInstance().getTableShieldLocAsVector();
                break;
            case "CeilingShieldLocation":
                DragNDropLocations = DragNDropLocations.Find("CeilingShieldLocations").transform;
                locations = Assets.Scripts.GameData.GetInstance().getCeilingShieldLocAsVector();
                break;
        }
        
        //Create Locations
        int counter = 1;
        foreach (Vector3 position in locations.Keys)
        {
            Transform newLocation = Instantiate(LocationModel);
            // E.g. "TableShieldLocation" yields TableShieldLocation1, TableShieldLocation2 and so
            // on.
            newLocation.name = LocationName + counter.ToString();
            newLocation.parent = DragNDropLocations;
            newLocation.position = position;
            // Copies the group's layer so raycasts masked to that layer can hit the new location.
            newLocation.gameObject.layer = newLocation.parent.gameObject.layer;
            counter++; 
        }

    }
}
