/*
 * Builds a grid of UI cells that fills this RectTransform, then each frame highlights the cells
 * that lie inside the rectangle spanned by a figure's two corner children. The cells are created
 * only once, in Awake. OnEnable takes the last entry in SetFigureOnLocation's figures and its
 * Corner and Corner2 children. Check therefore compares against whichever figure was last when the
 * grid was enabled. Only world x and z are compared, never y.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class EditorGrid : MonoBehaviour
{

    float width;//ширина
    float height;//высота
    //шаблон
    public GameObject grid;
    public Sprite defSprite;
    public Sprite choosedSprite;
    ArrayList slots = new ArrayList();
    Transform figure;
    Transform[] corner = new Transform[2];

    void Awake()
    {
        width = GetComponent<RectTransform>().sizeDelta.x;
        height = GetComponent<RectTransform>().sizeDelta.y;
        Set();//создаём ячейки сетки
    }

    void OnEnable()//на включении
    {
        // Takes the entry at index countFigure - 1 of the controller's figures.
        figure = FindObjectOfType<SetFigureOnLocation>().figures[FindObjectOfType<SetFigureOnLocation>().countFigure - 1].transform;//задаём фигуре редактирования
        //задаём угл
        corner[0] = figure.FindChild("Corner");
        corner[1] = figure.FindChild("Corner2");
    }

    void Update()
    {

        Check();//вызов функции Check
    }

    void Check()//проверка
    {
        //для прохождения прямоугольной сетки
        foreach (Transform slot in slots)
        {
            //если не соответствует координатам угла
            if (slot.position.x < Mathf.Min(corner[0].position.x, corner[1].position.x) || slot.position.x > Mathf.Max(corner[0].position.x, corner[1].position.x)
                || slot.position.z < Mathf.Min(corner[0].position.z, corner[1].position.z) || slot.position.z > Mathf.Max(corner[0].position.z, corner[1].position.z))
            {
                //возвращается изначальный шаблон таблицы закрашенных секторов
                slot.GetComponent<Image>().sprite = defSprite;
                slot.GetComponent<Image>().color = Color.white;
            }
            else//в другом случае меняет шаблон
            {
                // The bounds are inclusive, so a cell lying exactly on a corner's x or z still
                // counts as inside.
                slot.GetComponent<Image>().sprite = choosedSprite;
                slot.GetComponent<Image>().color = Color.green;
            }
        }
    }

    void Set()
    {
        // For example, a size of 340 by 170 gives x from 0 to 9 and y from 0 to 4, which is 50
        // cells. A width of 350 that is not a multiple of 34 rounds up to 11 columns.
        float cellSize = 34;
        //создаём ячейки сетки
        for (int y = 0; y < height / cellSize; y++)
        {
            for (int x = 0; x < width / cellSize; x++)
            {
                GameObject slot = Instantiate(grid, transform);
                // Cells step 34 units from the anchored origin, so where they land depends on the
                // cell prefab's anchors and pivot.
                slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(x * cellSize, y * cellSize);
                slots.Add(slot.transform);
            }
        }
    }
}
