using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// One placed track piece: its entry and exit directions, trace file name, and the straights
/// filling the gap from the previous piece.
/// </summary>
public class FigureItem : MonoBehaviour
{
    //набор фигур
    public enum EditorFigure 
    {
        Dirt,
        Spusk,
        Step_down,
        Drop,
        Bonerlog,
        Funbox,
        Spine,
        Pyramid_R,
        Pyramid_L,
        Loop,
        Open_loop_R,
        Quoter_R,
        Ninja,
        Finish,
        Quoter_Ninja,
        Quoter_landing_R,
        Quoter_landing_L,
        Open_loop_L,
        Quoter_L,
    }
    //задание типа фигуры
    public EditorFigure typeFigure;
    //смещение точек входа и выхода из фигуры
    public float offsetOnStart = 4f;
    public float offsetOnEnd = 4f;

    //хранение откуда начинается фигура
    public Vector3 directionOnStart;
    /// <summary>
    /// Both directions hold whole components, so comparisons with unit axes can match exactly.
    /// </summary>
    public Vector3 directionOnEnd;
    //название фаила
    [SerializeField]
    private string m_nameFileTrace;
    public string nameFileTrace
    {
        get
        {
            // The suffix follows the entry direction. A diagonal or zero direction gives the bare
            // name.
            if (directionOnStart == Vector3.back)
                return m_nameFileTrace + "_back";
            else if (directionOnStart == Vector3.forward)
                return m_nameFileTrace + "_forward";
            else if (directionOnStart == Vector3.right)
                return m_nameFileTrace + "_right";
            else if (directionOnStart == Vector3.left)
                return m_nameFileTrace + "_left";

            return m_nameFileTrace;
        }
    }
    //позиция окончания фигуры
    [SerializeField]
    private Transform m_endPos;
    public Vector3 endPos
    {
        get
        {
            // Rounded to whole units so placement checks and straight filling compare exact
            // values.
            return new Vector3(Mathf.Round(m_endPos.position.x), Mathf.Round(m_endPos.position.y), Mathf.Round(m_endPos.position.z));
        }
    }

    //перемещение фигуры
    private SetFigureOnLocation controller;
    private GameObject canvasLine;
    private CanvasGroup canvasLineAlpha;
    //префаб прямой
    private GameObject prefabStraight;
    /// <summary>
    /// Index in the controller's figure list. 0 is the first piece, which has no gap to fill.
    /// </summary>
    public int numInArray;

    /// <summary>
    /// Straights from the previous figure's end toward this one, newest on top, at most 50.
    /// </summary>
    public Stack<GameObject> straightLine = new Stack<GameObject>();

    void Awake()
    {
        // Directions are set here as well as in Start, so they exist before any Start runs.
        CheckVariables();
        controller = FindObjectOfType<SetFigureOnLocation>();
        //задание линий и UI
        canvasLine = transform.FindChild("Canvas LINES").gameObject;
        canvasLineAlpha = canvasLine.GetComponent<CanvasGroup>();
        // Guide lines get alpha 65/255, about 25%.
        UnityEngine.UI.Image[] lines = canvasLine.GetComponentsInChildren<UnityEngine.UI.Image>();
        foreach (UnityEngine.UI.Image line in lines)
            line.color = new Color(line.color.r, line.color.g, line.color.b, (float)65 / 255);
        //не выводим UI в игре
        if (Application.loadedLevelName == "EditorPlay")
            Destroy(canvasLine);
    }

    void Start()
    {
        //при нахождении на сцене редактора
        if (Application.loadedLevelName == "Editor")
        {
            // Only the Editor scene supplies the straight prefab; elsewhere it stays null and no
            // straights are made.
            TransformEditorFigure figureTransForm = FindObjectOfType<TransformEditorFigure>();//инициализация преображения трассы
            prefabStraight = figureTransForm.prefabStraight;
        }
        CheckVariables();//вызов проверки изменения
    }

    /// <summary>
    /// The entry direction defaults to pivot-to-end. Quoter_L and Quoter_R turn it -90° and 90°
    /// about y. Pyramids and quarter landings use their forward axis.
    /// </summary>
    void CheckVariables()//функция проверки изменений
    {
        //деление на направление и его нормализацию
        directionOnStart = (endPos - transform.position).normalized;
        //при определённй фигуре направление в 90 градусов к первому направлению
        if (typeFigure == EditorFigure.Quoter_L)
            directionOnStart = Quaternion.Euler(0, -90, 0) * directionOnStart;
        else if (typeFigure == EditorFigure.Quoter_R)
            directionOnStart = Quaternion.Euler(0, 90, 0) * directionOnStart;
        //иначе направление вперёд
        else if (typeFigure == EditorFigure.Pyramid_R || typeFigure == EditorFigure.Pyramid_L || typeFigure == EditorFigure.Quoter_landing_L || typeFigure == EditorFigure.Quoter_landing_R)
            directionOnStart = transform.forward;

        // Components are rounded, so pieces must be axis-aligned: (0.7, 0, 0.7) becomes (1, 0, 1).
        directionOnStart = new Vector3(Mathf.RoundToInt(directionOnStart.x), Mathf.RoundToInt(directionOnStart.y), Mathf.RoundToInt(directionOnStart.z));
        //направление появления
        directionOnEnd = (m_endPos.transform.GetChild(0).position - m_endPos.position).normalized;
        // The exit direction runs from the end marker to its first child, which must exist.
        directionOnEnd = new Vector3(Mathf.RoundToInt(directionOnEnd.x), Mathf.RoundToInt(directionOnEnd.y), Mathf.RoundToInt(directionOnEnd.z));
        //для открытой петли направление входа совпадает с направлением выхода
        if (typeFigure == EditorFigure.Open_loop_L || typeFigure == EditorFigure.Open_loop_R)
            directionOnStart = directionOnEnd;


    }


    public Vector3 CheckOffsetPoints()//установить позицию смещения
    {
        CheckVariables();//проверка изменений
        // Called for the side effect of refreshing directions; only the position is returned.
        return transform.position;//установка позиции
    }

    public void Update()
    {
        //если холст линий существует
        if (canvasLine)
        {
            //активация холста
            if (controller.GetLastFigure() == this || transform == controller.figures[controller.countFigure - 2].transform)
            {
                // Lines show only on the last and second-to-last figures. The last is dimmed to
                // 0.3 once a previous figure exists.
                canvasLine.SetActive(true);
                //вывод вторых линий в выбранной фигуре
                if (controller.GetLastFigure() == this && controller.countFigure > 1)
                    canvasLineAlpha.alpha = 0.3f;
                else
                    canvasLineAlpha.alpha = 1;
            }
            else
                //иначе холс не активирован
                canvasLine.SetActive(false);
        }

        // Runs every frame, so straights follow the figure while it is dragged.
        SetStraightLine();//установка линий на позиции фигур
    }

    void SetStraightLine()//задание линии
    {
		//выходим из метода при работе не в редакторе
        if (Application.loadedLevelName != "Editor")
            return;
		//возврат при положении фигуры 0
        if (numInArray == 0)
            return;

        if (prefabStraight)//выводим методом из префаба
        {
            // Filling starts at the previous figure's end, or at the newest straight if any exist.
            Vector3 curStraightPos = controller.figures[numInArray - 1].endPos;
            if (straightLine.Count > 0)//установка текущего положения прямой
                curStraightPos = straightLine.Peek().transform.position;
            // Adds a straight 2 units further on while the gap is at least 2.5. A 7-unit gap gives
            // straights at 2, 4 and 6, leaving 1.
            while ((controller.figures[numInArray].transform.position - curStraightPos).magnitude >= 2.5f && straightLine.Count < 50)//заполнение стэка растояния
            {
                straightLine.Push(Instantiate(prefabStraight, curStraightPos + (-controller.figures[numInArray - 1].endPos + controller.figures[numInArray].transform.position).normalized * 2, Quaternion.identity));
                // Parented to the previous figure, so they move and are destroyed with it.
                straightLine.Peek().transform.SetParent(controller.figures[numInArray - 1].transform);

                curStraightPos = straightLine.Peek().transform.position;//переход на следующую позицию прямой
            }
             //удаляем прямые, вышедшие за пределы расстояния между фигурами
            while ((controller.figures[numInArray - 1].endPos - curStraightPos).magnitude >= (controller.figures[numInArray - 1].endPos - controller.figures[numInArray].transform.position).magnitude && straightLine.Count > 0)
            {
                // Removes straights that reach this figure or beyond, for example after it moved
                // closer.
                DestroyLastStraight();
                curStraightPos = straightLine.Count > 0 ? straightLine.Peek().transform.position : controller.figures[numInArray - 1].endPos;
            }
            
        }
    }

    public void DestroyLastStraight()//уничтожение линии
    {
        if (straightLine.Count > 0)//после исчерпывания растояния
        {
            Destroy(straightLine.Pop());//уничтожаем прямую
            // Removing a straight re-enables the position check.
            FindObjectOfType<EditorCheckRightPosition>().forcedPosition = false;
        }
    }

    void OnDestroy()//удаляет линию при уничтожении
    {
        // These straights belong to the previous figure, so they are destroyed here explicitly.
        while (straightLine.Count > 0)
        {
            Destroy(straightLine.Pop());
        }
    }

}
