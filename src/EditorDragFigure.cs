using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Drags the newest figure across the ground with one touch, keeping it inside the placement area
/// and on whole-unit positions.
/// </summary>
public class EditorDragFigure : MonoBehaviour
{
    public FigureItem.EditorFigure figure;//задаём тип перетаскиваемой фигуры
    public GameObject SetPositionCanvas;//ссылка на UI фигуры в зоне размещения

    public bool autoInZone;//авторазмещение в зоне

    private SetFigureOnLocation controller;//ссылка на инициализатор фигур
    private Transform target;//цель, на которую будет навелосъ перетаскиваемая фигура

    //перетаскиваемая фигура
    private bool inDragZone;
    private bool isDrag;
    /// <summary>
    /// Screen depth of the figure at drag start. It is reused so the touch maps to a point at that
    /// same distance from the camera.
    /// </summary>
    private Vector3 screenPosition;

    void Start()
    {
        controller = FindObjectOfType<SetFigureOnLocation>(); //инициализация контроллера
    }

    void Update()
    {
        //если фигура не перетаскивается
        if (!isDrag)
            return;
        //если нет касания экрана
        if (Input.touchCount == 0)
            return;
        //точка касания пользовательского экрана
        Vector3 curScreenPoint = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenPosition.z);

        Vector3 pointOnScreen = Camera.main.ScreenToWorldPoint(curScreenPoint);

        //если фигура не в зоне перетаскивания то возврат
        if (!inDragZone)
            return;

        //если фигура не прикреплена к цели то возврат
        if (!target)
            return;
        //взаимодействие с землёй
        RaycastHit hit;
        // Ray from the camera through the touch point, up to 300 units, against the Default layer
        // only.
        if (Physics.Raycast(Camera.main.transform.position, (pointOnScreen - Camera.main.transform.position).normalized, out hit, 300, LayerMask.GetMask("Default")))//выводим траекторию от камеры к земле
        {
            Vector3 targetEndPos = target.GetComponent<FigureItem>().endPos;

            Vector3 pos = hit.point;
            //если позиция в пределах объекта
            if (ClampGroundPos(pos - (controller.GetLastFigure().endPos - target.position)/2) && ClampGroundPos(pos - (controller.GetLastFigure().endPos - target.position)/2 + targetEndPos - target.transform.position))
            {
                target.transform.position = pos - (controller.GetLastFigure().endPos - target.position) / 2; //фигура становиться на пересечение траектории с землёй
            }

           // Rounding runs even when the move was rejected, so positions stay whole for the exact
           // checks in EditorCheckRightPosition.
           target.transform.position = new Vector3(Mathf.Round(target.transform.position.x), Mathf.Round(target.transform.position.y), Mathf.Round(target.transform.position.z));//округляем позицию фигуры
        }
    }
    //инициализация фигуры
    public void InitFigure()
    {
        // A null result means no figure was created, and then no analytics or UI follow.
        Transform result = controller.InstantiateFigure(figure);//прикрепление фигуры
        if (!result)
            return;

        AnalyticsInstantiate();
        if (SetPositionCanvas)
            SetPositionCanvas.SetActive(true);//активация UI
    }
    // при начале перетаскивания фигуры устанавливаем значения
    public void OnStartDragFigure()
    {
        isDrag = true;
        inDragZone = false;
        if (autoInZone)
            InDragZone();
    }

    public void OnEndDrag()
    {
        isDrag = false;
        target = null;
        inDragZone = false;
    }
    //фигура в зоне перетаскивания
    public void InDragZone()
    {
        // Creates at most one figure per drag: target stays set until OnEndDrag clears it.
        if (isDrag && !target)
        {
            inDragZone = true;
            target = controller.InstantiateFigure(figure);
            if (!target)
                return;
            AnalyticsInstantiate();
            screenPosition = Camera.main.WorldToScreenPoint(target.transform.position);
            if (SetPositionCanvas)
                SetPositionCanvas.SetActive(true);
        }
    }
    //проверка выхода за пределы зоны размещения
    bool ClampGroundPos(Vector3 pos)
    {
        // Bounds depend on this object's yaw. Within 2° of 0 the area is x -19..15, z -36..33;
        // below 100° it is x -21..17, z -34.5..31.5; beyond that, no limits apply.
        if (Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, 0)) < 2f)//если поворот отличается от нуля меньше чем на 2 градуса
        {
            if (pos.x < -19f || pos.x > 15f)
                return false;
            if (pos.z < -36f || pos.z > 33f)
                return false;
        }
        else if (Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, 0)) < 100f)
        {
            if (pos.x < -21f || pos.x > 17f)
                return false;
            if (pos.z < -34.5f || pos.z > 31.5f)
                return false;
        }
        return true;
    }

    void AnalyticsInstantiate()//аналитика
    {
        // Each event uses the figure type as its key, with a count of 1.
        string eventName = "CustomLocation: Figure init";
        Dictionary<string, object> eventProperty = new Dictionary<string, object>()
        {
            {figure.ToString(), 1},
        };

        Analytics.CustomEvent(eventName, eventProperty);
    }

}
