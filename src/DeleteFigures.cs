using UnityEngine;

public class DeleteFigures : MonoBehaviour {
    public RectTransform btnDelete;//UI кнопки

    private SetFigureOnLocation controller;//инициализация контроллера

    void Start()
    {
        // Update assumes a SetFigureOnLocation exists in the scene and throws without one.
        controller = FindObjectOfType<SetFigureOnLocation>(); //задаём контроллер
    }

	// Update is called once per frame
	void Update () {
        // With one figure or none there is nothing to delete, so the root is sent TransitionOut.
        if (controller.countFigure > 1)//если кол-во выставленных фигур больше 1 
        {
            Vector3 endPos = Camera.main.WorldToScreenPoint(controller.GetLastFigure().endPos + Vector3.up * 2);
            btnDelete.anchoredPosition = endPos;//кнопка над концом последней фигуры

        }
        else
            transform.root.SendMessage("TransitionOut"); //скрываем UI
        
    }
}
