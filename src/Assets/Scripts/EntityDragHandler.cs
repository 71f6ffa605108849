using UnityEngine;
using UnityEngine.EventSystems;

/** 
 *   EntityDragHandler handles the drag and drop functionality and the placement of all draggable entities.
 */

/** The Unity routine for dragging the entity, we'll show different display and restrain moving*/
public class EntityDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler
{
    private Vector3 last_location;
    public string target_layer; //this is the target layer of the drop, if it does not land there then the drop will fail
    public string floor_layer; //floor layers for a drop, this is always the same for any locations so it's kept in a separate variable
    GameObject target_locations; //this variable will be referenced to created locations early on as specified by GameData.cs and represents where the object can be dropped
    public float Y_target; //similart to target_layer, if a drop is successful then this is the Y value that the object will assume
    bool dragging;
    GlowEffect glow;

    //Event handling OnDrag, this will display all valid choices set by Y value and target name and glow effect
    public void OnDrag(PointerEventData eventData)
    {
        // The lookup uses this object's own name, while Start may use the parent's name.
        if (target_locations == null)
        {
            target_locations = transform.parent.Find("DragNDropLocations").transform.Find(transform.name + "Locations").gameObject;
        }
        if (!dragging)
        {
            dragging = true;
            Debug.Log("dragging object: " + transform.name);
        }
        // The locations are shown again on every drag event.
        target_locations.SetActive(true);

        // Cease to glow while dragging.
        if (glow != null)
        {
            glow.enabled = false;
        }

    }

    //Event handling OnEndDrag, this will find the closest target match, specified by the Y value and target_layer variables
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("finished dragging object: " + transform.name);

		// The drop uses the event's position, not Input.mousePosition.
		Ray ray = Camera.main.ScreenPointToRay(eventData.position);
		RaycastHit hit;

		// Actual Hit Code
		Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask(target_layer));

		if (hit.collider != null) {
            Debug.Log("found valid location for " + transform.name + ", placing at " + hit.collider.transform.name);
            Vector3 targetPosition = hit.collider.transform.position;

			// The entity rests Y_target above the location's own position.
			targetPosition.y += Y_target;

            transform.position = targetPosition;

		    //update where the object is
            last_location = transform.position;
		} else {
            Debug.Log("no valid location found for " + transform.name + " at the chosen drop location:" + eventData.pointerCurrentRaycast.screenPosition.x + ", " + eventData.pointerCurrentRaycast.screenPosition.y);
			// On a miss, the entity goes back to its last successful spot, or to its start
			// position.
			transform.position = last_location;
		}

        target_locations.SetActive(false);
        dragging = false;
        if (glow != null)
        {
            glow.enabled = true;
        }
    }

	// Use this for initialization
	void Start () {
        last_location = transform.position;
        if (transform.parent.Find("DragNDropLocations") != null)
        { //if the object is a drop down list
            target_locations = transform.parent.Find("DragNDropLocations").transform.Find(transform.name + "Locations").gameObject;
        } else {
            target_locations = transform.parent.parent.Find("DragNDropLocations").transform.Find(transform.parent.name + "Locations").gameObject;
        }
       
        glow = GetComponent<GlowEffect>();
    }

    /// <summary>
    /// While dragging, the entity follows the pointer over the target locations or the floor
    /// </summary>
    void Update() {
        if (dragging) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The location layer is tried first so the entity snaps onto a location; otherwise it
            // follows the floor hit point. If neither is hit, it stays where it is.
            Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask(target_layer));

            if (hit.collider != null) {
                Vector3 updatedTarget = hit.transform.position;
                updatedTarget.y += Y_target;
                transform.position = updatedTarget;
            } else if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask(floor_layer))) {
                Vector3 updatedTarget = hit.point;
                updatedTarget.y += Y_target;
                transform.position = updatedTarget;
            }
        }
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the glow is fetched here as well.
        if (glow == null) {
            glow = GetComponent<GlowEffect>();
        }

        if (glow != null)
        {
            glow.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (glow != null)
        {
            glow.enabled = false;
        }
    }
}
