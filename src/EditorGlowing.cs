/*
 * Shows a green or red indicator for whether the most recently placed figure sits in a valid
 * position, and hides the indicator on every other figure. Each frame it reads rightPosition from
 * the scene's EditorCheckRightPosition. It toggles the two images only when the visible color
 * disagrees with that value.
 */
using UnityEngine;
using UnityEngine.UI;


public class EditorGlowing : MonoBehaviour
{
    public Image green;
    public Image red;

    private CanvasGroup canvas; //группа холстов
    private EditorCheckRightPosition m_checkPos;//проверка расположения 
    private SetFigureOnLocation controller;//инициализация контроллера
    
    private EditorCheckRightPosition checkPos//задание проверки позиции
    {
        get 
        {
            // The search repeats on each access until a checker exists, so Update just skips
            // frames until one appears.
            if (!m_checkPos)
                m_checkPos = FindObjectOfType<EditorCheckRightPosition>();
            return m_checkPos;
        }

    }

    void Awake()
    {
        controller = FindObjectOfType<SetFigureOnLocation>(); //ссылка на контроллер
        canvas = GetComponent<CanvasGroup>();
        green.fillAmount = 1;
        red.fillAmount = 1;

        //не выводить в окне Editor Play
        if (Application.loadedLevelName == "EditorPlay")
            Destroy(gameObject);
    }

    void Update()
    {
        if (!checkPos)
            return;

        //не выводить, если это не последняя фигура
        if (controller.GetLastFigure().transform != transform.root)
        {
            // Alpha 0 hides the indicator without deactivating it, so Update keeps running and can
            // show it again once this figure becomes the last one.
            canvas.alpha = 0;
            return;
        }
        else
            canvas.alpha = 1;

        //управление UI
        if (checkPos.rightPosition && red.IsActive())
        {
            red.gameObject.SetActive(false);
            green.gameObject.SetActive(true);
        }
        else if (!checkPos.rightPosition && !red.IsActive())
        {
            red.gameObject.SetActive(true);
            green.gameObject.SetActive(false);
        }
    }
}
