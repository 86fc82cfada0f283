// Stand-in for 2D Toolkit's tk2dButton (2D Toolkit, not available here).
// Pressed by a tap on its collider (down on the button, up anywhere; the message only when released over it)
// or by the host through Press(). A disabled button, or one on an inactive object, does nothing.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public GameObject targetObject;
    public string messageName = "";
    public string buttonDownSprite;
    public string buttonUpSprite;
    public string buttonPressedSprite;

    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;

    bool held;

    // Shows the up sprite on the button's own sprite.
    public void UpdateSpriteIds()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null && !string.IsNullOrEmpty(buttonUpSprite))
            sprite.spriteId = sprite.GetSpriteIdByName(buttonUpSprite);
    }

    // Host side: a whole press and release over the button.
    public void Press()
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return;
        if (ButtonDownEvent != null)
            ButtonDownEvent(this);
        Release(true);
    }

    void Release(bool over)
    {
        if (ButtonUpEvent != null)
            ButtonUpEvent(this);
        if (over && targetObject != null && !string.IsNullOrEmpty(messageName))
            targetObject.SendMessage(messageName, this);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && UnderMouse())
        {
            held = true;
            if (ButtonDownEvent != null)
                ButtonDownEvent(this);
        }
        else if (held && Input.GetMouseButtonUp(0))
        {
            held = false;
            Release(UnderMouse());
        }
    }

    // Casts from the camera that shows the button (an enabled camera on an object in the button's layer,
    // else Camera.main) through the mouse, against the colliders of the button's layer.
    bool UnderMouse()
    {
        Camera cam = Camera.main;
        foreach (GameObject go in Host.AllObjects)
        {
            Camera c = go.GetComponent<Camera>();
            if (c != null && c.enabled && go.activeInHierarchy && go.layer == gameObject.layer)
            {
                cam = c;
                break;
            }
        }
        RaycastHit hit;
        return cam != null
            && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, 1 << gameObject.layer)
            && hit.collider.gameObject == gameObject;
    }
}
