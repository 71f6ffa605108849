using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Achievement : MonoBehaviour {
    public float duration = 3.0f; //the length of time that the achievement UI is fully visible
    public float transitionTime = 0.8f; //the time of transition (roll down & up)
    public AnimationCurve curve;

    private CanvasGroup cg;
    private bool triggered;
    private Vector3 origin;
    private Vector3 target;

    // Use this for initialization
    void Start()
    {
        target = transform.position;
        // Start two rect heights below the resting position, so a 100-unit-tall panel begins 200
        // units lower, out of view.
        origin = transform.position - new Vector3(0, GetComponent<RectTransform>().rect.height * 2, 0);
        cg = GetComponent<CanvasGroup>();
        triggered = false;
        transform.position = origin; //hide it at first
    }

    //call this function when the user gets all yellow (i.e., everything switch to the green gear)
    public void PopUp()
    {
        // The triggered flag keeps the roll from starting twice when PopUp is called repeatedly.
        if (!triggered && CheckAllYellow())
        {
            StartCoroutine(RollAnimation());
            triggered = true;
        }
    }

    //Check if all the items are in the yellow state
    bool CheckAllYellow()
    {
        Assets.Scripts.UserInfo user = Assets.Scripts.UserInfo.getInstance();
        HashSet<Assets.Scripts.UserInfo.UserGear> allYellowSet = new HashSet<Assets.Scripts.UserInfo.UserGear>
        {
            Assets.Scripts.UserInfo.UserGear.HazmatSuit,
            Assets.Scripts.UserInfo.UserGear.Boots,
            Assets.Scripts.UserInfo.UserGear.BigDosimeter,
            Assets.Scripts.UserInfo.UserGear.Helmet
        };
        // SetEquals ignores order and duplicates, but the gear must be exactly these four, with
        // nothing extra or missing.
        return (new HashSet<Assets.Scripts.UserInfo.UserGear>(user.getGear()).SetEquals(allYellowSet));
    }

    //the animation of pop-up is here
    IEnumerator RollAnimation()
    {
        float trans_t = 0.0f;
        cg.alpha = 1.0f;
        while (trans_t < 1.0f)
        {
            transform.position = Vector3.Lerp(origin, target, curve.Evaluate(trans_t));
            yield return 0;
            trans_t += Time.deltaTime / transitionTime;
        }
        yield return new WaitForSeconds(duration);
        // Rolls back by running trans_t down through the same curve.
        while (trans_t > 0.0f)
        {
            transform.position = Vector3.Lerp(origin, target, curve.Evaluate(trans_t));
            yield return 0;
            trans_t -= Time.deltaTime / transitionTime;
        }
        // Destroying the object means the achievement can never show again.
        Destroy(gameObject);
    }

}
