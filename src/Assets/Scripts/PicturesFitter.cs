/*
 * When the screen adjuster asks for it, switches the grid layout on this object to a single column
 * with fixed square cells, in Awake before the layout is built.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

[RequireComponent(typeof(GridLayoutGroup))]
public class PicturesFitter : MonoBehaviour
{
    private void Awake() {
        if(ScreenAdjuster.ShouldAdjust())
        {
            AdjustElement();
        }
    }

    private void AdjustElement()
    {
        GridLayoutGroup group = GetComponent<GridLayoutGroup>();

        group.cellSize = new Vector2(950,950);
        group.constraintCount = 1;

    }
}
