using UnityEngine;

public class BedControl : MonoBehaviour {

    public float range = 1.0f; //range of movement 
    public float bed_speed = 5.0f; //movement speed constant

    /// <summary>
    /// Translate moves in the bed's own space while the limits check world y. The bed's rotation is
    /// what must make local z point along world y.
    /// </summary>
    private Vector3 upward = new Vector3(0f, 0f, 1.0f); //the upward direction of the bed
    private Vector3 originalPosition; 
    private int currBedPositionPrct;
    private bool up;
    private bool down;

    //called by interactive buttons
    public void BedUp()
    {
        up = true;
        down = false;
    }

    public void BedDown()
    {
        down = true;
        up = false;
    }

    public void BedStop()
    {
        down = false;
        up = false;
    }

    //initialization
	void Start () 
    {
        originalPosition = transform.position;
        up = false;
        down = false;
	}
	
    //moving the bed object accordingly
	void FixedUpdate () 
    {
        float lower_limit = originalPosition.y;
        float upper_limit = originalPosition.y + range;

        //The first condition checks for the flag being up, the second condition checks for bias errors (movement might be off by a non-negligible amount, so we need a tighter restriction)
        if (up)
        {
            if (transform.position.y < upper_limit)
            {
                transform.Translate(upward * bed_speed * Time.deltaTime);
                //ensures that we stop when the y position has passed the limit 
                if (transform.position.y > upper_limit)
                {
                    transform.position = new Vector3(transform.position.x, upper_limit, transform.position.z);
                }
            } 
            else
            {
                // The flag clears itself at the limit, so the bed stops without BedStop being
                // called.
                up = false;
            }

        }
        //The first condition checks for the flag being down, the second condition checks for bias errors
        else if (down)
        {
            if (transform.position.y > lower_limit)
            {
                transform.Translate(-upward * bed_speed * Time.deltaTime);
                //ensures that we stop when the y position has passed the limit
                if (transform.position.y < lower_limit)
                {
                    transform.position = new Vector3(transform.position.x, lower_limit, transform.position.z);
                }
            } else
            {
                down = false;
            }
        }
        // With range 1 and the bed 0.25 above its start, this gives 25. range is the divisor, so
        // it must not be zero.
        currBedPositionPrct = (int)Mathf.Round((transform.position.y - lower_limit) * 100.0f / (upper_limit - lower_limit));
	}

    //querry the bed position 
    public int GetBedPosition()
    {
        return currBedPositionPrct;
    }

    public void ResetBed(int percent)
    {
        float lower_limit = originalPosition.y;
        // ResetBed needs Start to have run, because originalPosition is set there. The percent
        // isn't clamped: range 1 and 50 puts the bed 0.5 above its start.
        float curr_height = lower_limit + range * percent / 100;
        transform.position = new Vector3(transform.position.x, curr_height, transform.position.z);
        currBedPositionPrct = percent;
    }
}
