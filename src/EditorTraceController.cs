using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// Keeps placed figures in a stack, newest on top, and joins their trace files into one play file.
/// </summary>
public class EditorTraceController : MonoBehaviour
{
    [SerializeField]
    private Stack<FigureItem> m_stackFigure = new Stack<FigureItem>();//стэк фигур

    public void AddFigure(FigureItem figure)//добавить фигуру
    {
        m_stackFigure.Push(figure);
        Debug.Log("Add figure " + figure.transform.name);
    }

    public void DeleteFugure()//удаление поледней фигуры
    {
        if (m_stackFigure.Count > 0)
        {
            // Only the top figure is destroyed; an empty stack just logs.
            Destroy(m_stackFigure.Peek().gameObject);
            m_stackFigure.Pop();
            Debug.Log("Delete last figure");
        }
        else
            Debug.Log("Haven't last figure");
    }

    public void DeleteFromStackAllFigure()//удаляет фигуры из стэка
    {
        // Clears references only; the figures themselves stay in the scene.
        while (m_stackFigure.Count > 0)
        {
            m_stackFigure.Pop();
        }
    }

    public void ConnectTrace()//соеденяет фигуры в трассу
    {
        Stack<FigureItem> stackFig = ChangeDirectionStack(m_stackFigure);
        // GetDataLocation also saves the figure layout to PlayerPrefs.
        Debug.Log("Create level data : " + SetEditorLocationData.GetDataLocation("TestName",0, m_stackFigure));
        string file = string.Empty;
        while (stackFig.Count > 0)
        {
            Debug.Log("Connect " + stackFig.Peek().transform.name);
            file += ReadFile(stackFig.Peek());
            //Add straigt line
            Vector3 curPoint = stackFig.Peek().endPos;
            // Read before Pop: this figure's end and exit direction start the straight that fills
            // the gap to the next figure.
            Vector3 dirOnPrev = stackFig.Peek().directionOnEnd;
            stackFig.Pop();
            if (stackFig.Count > 0)
            {
                // After Pop, the top is the next figure along the track.
                Vector3 nextPoint = stackFig.Peek().transform.position;
                file += AddStraightLine(dirOnPrev, curPoint, nextPoint);
            }
        }

        // Each block ends in one newline, so a trailing empty piece is counted too: "a!\nb!\n"
        // gives 3.
        string[] arrayStr = file.Split(new string[] { "\n" }, System.StringSplitOptions.None);
        // Stored per editor slot, keyed by Editor_ID (0 when unset).
        PlayerPrefs.SetInt("EditorTrace_CountPointTrace_" + PlayerPrefs.GetInt("Editor_ID"), arrayStr.Length);
        Debug.Log("Count point trace: " + arrayStr.Length);

        WriteFile(file, "EditorTrace_" + PlayerPrefs.GetInt("Editor_ID"));
        Debug.Log("Connect trace!");
        // The file is written synchronously before the play scene starts loading.
        Application.LoadLevelAsync("EditorPlay");
        Debug.Log("Load play scene");
    }

    string AddStraightLine(Vector3 direction, Vector3 startPos, Vector3 endPos)////добавляем прямую линию
    {
        // Only the four horizontal axes get a suffix; any other direction uses the bare name.
        string prefabName = "Straight1m";
        // Distance rounded to whole units and capped at 1000. For example, 6.4 gives 6 straights,
        // one unit apart.
        int count = Mathf.Clamp(Mathf.RoundToInt(Vector3.Distance(startPos, endPos)), 0, 1000);//получаем значение от нуля до Vector3 растояния
        direction.Normalize();//нормализует вектор направления
        //если растояние менее 0,8 то возврат
        if (count < 0.8f)
            return string.Empty;
        //направление назад
        if (direction == Vector3.back)
            prefabName += "_back";
        //направление вперёд
        else if (direction == Vector3.forward)
            prefabName += "_forward";
        //направление вправо
        else if (direction == Vector3.right)
            prefabName += "_right";
        //направление влево
        else if (direction == Vector3.left)
            prefabName += "_left";

        string text = string.Empty;
        // Each copy sits one unit further along the direction, starting at the figure's end.
        for (int i = 0; i < count; i++)
            text += ReadFile(prefabName, startPos + i * direction);//чтение по координатам
        Debug.Log("Add " + count + " " + prefabName);
        return text;
    }

    void WriteFile(string valueFile, string nameFile)//запись в выбранный файл
    {
        // persistentDataPath is writable on Android, unlike streaming assets.
        string pathFile = Application.persistentDataPath + "/" + nameFile + ".data";//конструктор пути
        string[] values = new string[] { valueFile };
        // Replaces any existing file and adds a line terminator after the single value.
        File.WriteAllLines(pathFile, values);
    }

    string ReadFile(FigureItem figure)//заполнение данными выбранного файла, объекта
    {
        // Refreshes the directions first, so the suffix in nameFileTrace matches the figure's
        // current rotation.
        Vector3 offset = figure.CheckOffsetPoints();
        return ReadFile(figure.nameFileTrace, offset);

    }

    string ReadFile(string nameFile, Vector3 offset)//чтение выбранного файла
    {
        string pathFile;
        //элементарный метод определения платформы
        if (Application.isMobilePlatform)
            pathFile = Application.streamingAssetsPath + "/LevelsData/" + nameFile + ".data";
        else
            pathFile = "file://" + Application.streamingAssetsPath + "/LevelsData/" + nameFile + ".data";//конструктор пути
        //выводим фаил
        Debug.Log("Read file: " + nameFile);
        //обработка данных
        WWW www = new WWW(pathFile);//взаимодействие с файлом
        // Blocks until loaded so the text can be returned from this call.
        while (!www.isDone) { }//проверка готовности файла
        // Records end with '!'. The loop stops one short to skip the empty piece after the last
        // record: "a!b!" gives a, b, "".
        string[] arrayText = www.text.Split('!');//разделяем сегменты
        string newText = string.Empty;
        for (int i = 0; i < arrayText.Length - 1; i++)
        {
            // Fields 10–12 get the figure's position added. A record with fewer than 13 fields
            // throws.
            string[] line = arrayText[i].Split(' ');//деление по детальным точкам
            line[10] = (System.Convert.ToSingle(line[10], System.Globalization.CultureInfo.InvariantCulture) + offset.x).ToString(System.Globalization.CultureInfo.InvariantCulture);
            line[11] = (System.Convert.ToSingle(line[11], System.Globalization.CultureInfo.InvariantCulture) + offset.y).ToString(System.Globalization.CultureInfo.InvariantCulture);
            line[12] = (System.Convert.ToSingle(line[12], System.Globalization.CultureInfo.InvariantCulture) + offset.z).ToString(System.Globalization.CultureInfo.InvariantCulture);
            string temp = string.Empty;
            for (int line_i = 0; line_i < line.Length - 1; line_i++)
            {
                temp += line[line_i] + " ";
            }
            temp += line[line.Length - 1];
            newText += temp + '!';
        }
        // One newline per figure block; ConnectTrace counts points by splitting on it.
        newText += "\n";
        return newText;//возврат данных
    }


    Stack<FigureItem> ChangeDirectionStack(Stack<FigureItem> stackOriginal)//изменение направления
    {
        // Copying a stack enumerates from the top, so the order reverses: the oldest figure ends
        // up on top and the trace is built start to finish.
        Stack<FigureItem> stackInverted = new Stack<FigureItem>(stackOriginal);//копируем исходный стэк
        return stackInverted;
    }
}
