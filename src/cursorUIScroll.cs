/*
 * Moves a UI element against the cursor for a parallax effect. The mouse position is mapped to the
 * range −1 to 1 from the screen centre, inverted, and scaled by 40 pixels, and that offset is
 * added to the element's anchored position as captured in Start. Both OnEnable and Update apply
 * it, so the element jumps to the right offset when re-enabled instead of sliding there.
 */
using UnityEngine;

public class cursorUIScroll : MonoBehaviour
{
    Vector2 cameraPan;
    /// <summary>
    /// This is the maximum shift in pixels on each axis.
    /// </summary>
    Vector2 movementFactor = new Vector2(40, 40);

    Vector2 cameraPanVector;
    RectTransform objectRectTransform;
    Vector2 initialPosition;

    void OnEnable()
    {
        // Example: the mouse at three quarters of the screen width gives 2 × (0.75 − 0.5) = 0.5,
        // inverted to −0.5, which moves the element 20 px left.
        cameraPan = 2 * (new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height) + new Vector2(-0.5f, -0.5f));
        cameraPanVector = new Vector2(-Mathf.Clamp(cameraPan.x, -1, 1), -Mathf.Clamp(cameraPan.y, -1, 1));

        // OnEnable runs before Start on the first enable, while objectRectTransform is still
        // unset; the empty catch absorbs that first call.
        try
        {
            objectRectTransform.anchoredPosition = initialPosition + new Vector2(movementFactor.x * cameraPanVector.x, movementFactor.y * cameraPanVector.y);
        }
        catch { }

    }


    // Start is called before the first frame update
    void Start()
    {
        try
        {
            objectRectTransform = GetComponent<RectTransform>();

        }
        catch { print("no rectransform available"); }

        // The resting position is captured once, and every offset is measured from it.
        initialPosition = objectRectTransform.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        cameraPan = 2 * (new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height) + new Vector2(-0.5f, -0.5f));
        cameraPanVector = new Vector2(-Mathf.Clamp(cameraPan.x, -1, 1), -Mathf.Clamp(cameraPan.y, -1, 1));
        objectRectTransform.anchoredPosition = initialPosition + new Vector2(movementFactor.x * cameraPanVector.x, movementFactor.y * cameraPanVector.y);
    }
}
