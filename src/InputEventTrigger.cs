/*
 * Turns touches into button events for stage objects. Each frame, every touch is converted to a
 * world point and stored in the static TapPoint. When a 2D collider lies at that point and the hit
 * object's layer matches taplayers, the touch phase is forwarded to that object's StageObjEvent.
 * Any other case ends the drag in progress. pre_dragevent and isdrag remember the object being
 * dragged, so it receives ButtonMoved when the finger leaves it or moves onto another object.
 */
using UnityEngine;

public class InputEventTrigger : MonoBehaviour
{
    public static Vector3 TapPoint { get; private set; }

    [SerializeField]
    LayerMask taplayers;

    [SerializeField]
    Camera viewcamera;

    [SerializeField]
    GameObject tapprefab;

    bool isdrag;

    StageObjEvent pre_dragevent;

    void Update()
    {
        UpdateButton();
    }

    public void TapEffect()
    {
    }

#region Button

    void UpdateButton()
    {
       DeviceTap();
    }

    void DeviceTap()
    {
        var length = Input.touches.Length;
        // With no touches the method returns at once, and any drag state is kept until a later
        // touch ends it.
        if (Input.touches.Length == 0)
        {
            return;
        }
 
        for (int i = 0; i < length; i++)
        {
            var touch = Input.GetTouch(i);
            TapPoint = viewcamera.ScreenToWorldPoint(touch.position);

            var overlapped = Physics2D.OverlapPoint(TapPoint);
            if (overlapped != null)
            {
                var dir = -Vector2.up;
                var distance = float.PositiveInfinity;
                // The event target comes from this downward ray with infinite distance, not from
                // the overlap result, which is only used as a presence test.
                var hit = Physics2D.Raycast(TapPoint, dir, distance);
                var go = hit.collider.gameObject;
                // Comparing with equality means only a taplayers mask holding exactly this one
                // layer matches. An object on layer 8 gives 256, so a mask of layers 8 and 9 (768)
                // would not match.
                var layermask = 1 << go.layer;

                if (layermask == taplayers.value)
                {
                    // Stationary and Canceled phases fall through all three branches and send
                    // nothing.
                    if (touch.phase == TouchPhase.Began)
                    {
                        ButtonDown(hit.transform);
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        ButtonMove(hit.transform);
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        ButtonUp(hit.transform);
                    }
                }
                else
                {
                    ButtonMoved();
                }
            }
            else
            {
                ButtonMoved();
            }
        }

    }

    void ButtonDown(Transform other)
    {
        var behav = other.gameObject.GetComponent<StageObjEvent>();
        if (behav != null)
        {
            behav.ButtonDown();
        }
    }

    void ButtonUp(Transform other)
    {
        var behav = other.gameObject.GetComponent<StageObjEvent>();
        if (behav != null)
        {
            behav.ButtonUp();
        }
    }

    void ButtonMove(Transform other)
    {
        var behav = other.gameObject.GetComponent<StageObjEvent>();

        if (behav != null)
        {
            // When the finger moves onto a different StageObjEvent, the previous one gets
            // ButtonMoved before the new one becomes current.
            if (pre_dragevent == null)
            {
                pre_dragevent = behav;
            }
            else if (pre_dragevent != behav)
            {
                pre_dragevent.ButtonMoved();
                pre_dragevent = behav;
            }

            if (!isdrag)
            {
                isdrag = true;
            }

            behav.ButtonMove();
        }
    }

    void ButtonMoved()
    {
        // Acts only while a drag is active, so repeated calls over empty space send ButtonMoved
        // just once.
        if (isdrag && pre_dragevent != null)
        {
            isdrag = false;
            pre_dragevent.ButtonMoved();
            pre_dragevent = null;
        }
    }

#endregion

}
