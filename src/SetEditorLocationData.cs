/*
 * Serializes a stack of figures into one pipe-separated string headed by a fixed tag, the level
 * name and the base location number. It stores the string in PlayerPrefs under a key built from
 * the current Editor_ID and returns it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SetEditorLocationData : MonoBehaviour
{
    /// <summary>
    /// The copying constructor reverses the order, so figures are written starting from the one
    /// pushed first.
    /// </summary>
    public static string GetDataLocation(string nameLevel, int numBaseLocation, Stack<FigureItem> figures)
    {
        //стэк фигур
        Stack<FigureItem> stackFigures = new Stack<FigureItem>(figures);
        //строка данных локации
        string data = "KingOfDirt|" + nameLevel;
        data += "|" + numBaseLocation;
        //запись фигур из стэка
        while (stackFigures.Count > 0)
        {
            if (!stackFigures.Peek().transform)//убираем из стэка фигуру без transform
            {
                stackFigures.Pop();
                continue;
            }
            // Each entry holds the type number, x, y, z and yaw, separated by slashes. For
            // example, a Drop at (2, 0, -5) turned 90 degrees gives |3/2/0/-5/90.
            data += "|" + (int)stackFigures.Peek().typeFigure + "/" + stackFigures.Peek().transform.position.x + "/" + stackFigures.Peek().transform.position.y + "/" + stackFigures.Peek().transform.position.z + "/" + stackFigures.Peek().transform.rotation.eulerAngles.y;
            stackFigures.Pop();
        }
        PlayerPrefs.SetString("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData", data);//сохраняем данные локации

        return data;//возврат данных локации
    }
}
