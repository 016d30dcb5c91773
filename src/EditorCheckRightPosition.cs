using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Decides whether the newest figure joins the previous one, and enables or disables the build
/// buttons to match.
/// </summary>
public class EditorCheckRightPosition : MonoBehaviour
{
    public Button[] btnActived;//активация UI элементов при успешной конструкции

    public bool rightPosition;//правильное положение
    public bool forcedPosition;//крепление положения

    public float redFill;//заполнение
    public FigureItem prevFigure;//предыдущая фигура
    public FigureItem curFigure;//теущая фигура

    private SetFigureOnLocation controller;//инициализация контроллера

    void Awake()
    {
        controller = FindObjectOfType<SetFigureOnLocation>(); //ссылка на контроллер
    }

    public void OnEnable()
    {
        StartCoroutine(SetFigure());//установка фигуры
    }

    IEnumerator SetFigure()
    {
        yield return new WaitForEndOfFrame();
        if (controller.countFigure > 1)//проверка создания первой фигуры
        {
            // countFigure - 2 is the figure before the last. For example, with 3 figures the
            // previous one is figures[1].
            prevFigure = controller.figures[controller.countFigure - 2];//изменение предыдущей фигуры
            curFigure = controller.GetLastFigure();// изменение текущей фигуры
            forcedPosition = false;
            Debug.Log("Set figure ");
        }
    }

    void Update()
    {
        if (!forcedPosition)//если положение не зафиксировано
            rightPosition = CheckPosition();//проверка — положена ли фигура
        if (!curFigure)
            forcedPosition = false;//при отсутствии текущей фигуры — снять фиксацию положения

        // Buttons switch only when button 0 disagrees with the result, so every button follows
        // button 0. An empty array throws here.
        if (btnActived[0].interactable && !rightPosition)//если первая кнопка активна и положение фигуры неверно
        {
            for (int i = 0; i < btnActived.Length; i++)
                btnActived[i].interactable = false;
        }
        else if (!btnActived[0].interactable && rightPosition)
        {
            for (int i = 0; i < btnActived.Length; i++)
                btnActived[i].interactable = true;
        }
    }

    bool CheckPosition()//проверка позиции фигуры
    {
        if (!curFigure)//отсутствие текущей фигуры, позиция верна
            return true;

        // Valid if the gap from the previous end points exactly along its exit direction (any
        // length, filled by straights) or is zero. Exact equality works only because endPos and
        // directionOnEnd are rounded and drag positions are rounded.
        if ((curFigure.transform.position - prevFigure.endPos).normalized == prevFigure.directionOnEnd || prevFigure.endPos == curFigure.transform.position)//если направление на конец фигуры и направление конца предыдущей фигуры равны, или конец предыдущей фигуры равен позиции текущей
            return true;//верное расположение

        return false;//неверное расположение

    }

}
