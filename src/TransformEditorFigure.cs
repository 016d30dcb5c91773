/*
 * Lets the user drag and rotate the newest figure by touch through a UI handle that tracks the
 * figure's midpoint on screen. A PointerDown on the handle starts a drag; each Update then
 * raycasts the touch against the Default layer, snaps the figure to whole units and keeps it
 * inside bounds and, from the second figure on, on the ray from the previous figure's endPos along
 * its directionOnEnd. Red and green markers show checkPos.rightPosition while a touch is down, and
 * OnEndDrag ends the drag and hides both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TransformEditorFigure : MonoBehaviour
{
    public GameObject chooseObjectRed;
    public GameObject chooseObjectGreen;
    public GameObject prefabStraight;
    SetFigureOnLocation controller;

    Transform target;
    RectTransform imgTranslate;
    
    Vector3 offset;

    Vector3 screenPosition;

    bool isDrag;
    bool isRotate;

    Vector2 startPositionTouch;
    Vector2 deltaPositionTouch;
    Vector2 prevTouchPos;

    Vector3 rotationDef;
    float rotateAngle;
    float dot;

    public EditorCheckRightPosition checkPos;

    void Awake()
    {
        controller = FindObjectOfType<SetFigureOnLocation>();
        imgTranslate = gameObject.GetComponent<RectTransform>();
        // Screen.height is divided by a float, so a 720-pixel-tall screen scales the handle by
        // about 0.667.
        imgTranslate.localScale *= (Screen.height / 1080f);
    }

    void Start()
    {
        // Needs an EventTrigger on this object; a PointerDown entry is added to it.
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { OnStartDragFigure((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }

    public void OnEnable()
    {
        // Runs after Awake, so controller is set, but at least one figure must exist.
        target = controller.figures[controller.countFigure - 1].transform;
        rotationDef = target.eulerAngles;
    }

    private void Update()
    {
        // The target is re-read every frame so it always follows the newest figure.
        if (!target || controller.countFigure - 1 < 0) return;
        target = controller.figures[controller.countFigure - 1].transform;
        if (Input.touchCount != 0)
        {
            if (checkPos.rightPosition)
            {
                if (chooseObjectGreen)
                    chooseObjectGreen.SetActive(true);
                chooseObjectRed.SetActive(false);
            }
            else
            {
                chooseObjectRed.SetActive(true);
                if (chooseObjectGreen)
                    chooseObjectGreen.SetActive(false);
            }
        }
        else
        {
            chooseObjectRed.SetActive(false);
            if (chooseObjectGreen)
                chooseObjectGreen.SetActive(false);
        }

        if (isDrag)
        {
            if (Input.touchCount == 0) return;

            // The depth captured at drag start is reused so the touch maps to a world point at the
            // figure's distance.
            Vector3 currentScreenSpace = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenPosition.z);
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(currentScreenSpace);
            Vector3 moveDirection = (worldPos - Camera.main.transform.position + offset).normalized;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.transform.position, moveDirection, out hit, 300f, LayerMask.GetMask("Default")))
            {
                Vector3 targetEndPos = target.GetComponent<FigureItem>().endPos;

                Vector3 pos = hit.point;
                pos = new Vector3(Mathf.Round(pos.x + offset.x), pos.y, Mathf.Round(pos.z + offset.z));
                // The target is the last figure, so this moves the pivot back by half its length
                // and puts the touch at its middle: pivot (0,0,0) with endPos (0,0,4) shifts pos
                // by -2 in z.
                pos -= (controller.GetLastFigure().endPos - target.position) / 2f;
                // Both the start and the end must pass ClampPos, otherwise the figure stays put.
                if (ClampPos(pos) && ClampPos(pos + targetEndPos -target.transform.position))
                {
                    target.transform.position = pos;
                }
                target.transform.position = new Vector3(Mathf.Round(target.transform.position.x), Mathf.Round(target.transform.position.y), Mathf.Round(target.transform.position.z));

                if (controller.countFigure > 1)
                {
                    // For an axis-aligned directionOnEnd this keeps only the offset along that
                    // axis: previous end (2,0,5), direction (0,0,1) and pos (4,0,9) give (2,0,9).
                    Vector3 temp = Vector3.Scale(controller.figures[controller.countFigure - 2].directionOnEnd,
                        controller.figures[controller.countFigure - 2].endPos - target.transform.position);
                    target.transform.position = controller.figures[controller.countFigure - 2].endPos - Vector3.Scale(controller.figures[controller.countFigure - 2].directionOnEnd, temp);

                    // A position behind or on the previous end fails this test and snaps to that
                    // end: (2,0,3) becomes (2,0,5).
                    if ((target.transform.position - controller.figures[controller.countFigure - 2].endPos).normalized != controller.figures[controller.countFigure - 2].directionOnEnd)
                    {
                        target.transform.position = controller.figures[controller.countFigure - 2].endPos;
                    }
                }
            }
        }
        // The handle follows the figure's midpoint every frame, dragged or not.
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(target.position + (controller.GetLastFigure().endPos - target.position)/2f);
        imgTranslate.anchoredPosition = screenPoint;
    }

    public void OnStartDragFigure(PointerEventData data)
    {
        startPositionTouch = data.position;
        screenPosition = Camera.main.WorldToScreenPoint(target.transform.position);
        isDrag = true;
        if (chooseObjectGreen)
        {
            if (checkPos.rightPosition)
            {
                chooseObjectGreen.SetActive(true);
            }
            else
            {
                chooseObjectRed.SetActive(true);
            }
        }
        else
        {
            chooseObjectRed.SetActive(!checkPos.rightPosition);
        }
    }

    public void RotateOn90Deg()
    {
        // Turning about the midpoint keeps the figure centred under the handle.
        target.RotateAround(target.position + (controller.GetLastFigure().endPos - target.position)/ 2f, Vector3.up, 90f);
    }

    public void OnEndDrag()
    {
        isDrag = false;
        isRotate = false;
        if (chooseObjectRed)
            chooseObjectRed.SetActive(false);
        if (chooseObjectGreen)
            chooseObjectGreen.SetActive(false);
    }

    private bool ClampPos(Vector3 pos)
    {
        // The handle's own yaw picks the box: y 0 or 181 uses the first, y 90 the second, and any
        // other angle returns true without a check.
        if (Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y % 180f, 0f)) < 2f)
        {
            if (pos.x < -20f || pos.x > 16f)
            {
                return false;
            }
            if (pos.z < -34.5f || pos.z > 31.5f)
            {
                return false;
            }
        }
        else if(Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y % 180f, 0f)) < 100f)
        {
            if (pos.x < -18f || pos.x > 14f)
            {
                return false;
            }
            if (pos.z < -36f || pos.z > 33f)
            {
                return false;
            }
        }
        return true;
    }
}
