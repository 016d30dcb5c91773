/*
 * Builds and edits a chain of track figures, keeping them in the figures array with countFigure as
 * the number in use. On Start it rebuilds the figures from a string saved in PlayerPrefs under a
 * key built from Editor_ID; when no IsEdit key exists it also appends a Finish figure at the end
 * of the last loaded figure and hides that chain's first "Canvas LINES" child. InstantiateFigure
 * appends a figure aligned to the end of the one before it and removes it again if its end leaves
 * the ground bounds. Figures are passed to an EditorTraceController. ToMenu drops the newest room
 * record when its saved data is missing or short, then loads the Splash scene.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class SetFigureOnLocation : MonoBehaviour {

    private EditorTraceController traceController;

    public GameObject[] prefabsFigure;
    public FigureItem[] figures;
    public int countFigure;

    public UnityEngine.Events.UnityEvent onRepeatEdit;
    public GameObject failedInstiate;

	private void Start() {
        traceController = FindObjectOfType<EditorTraceController>();

        // The two branches are exclusive on IsEdit, and both need saved figure data for the
        // current Editor_ID.
        if (!PlayerPrefs.HasKey("IsEdit") && PlayerPrefs.HasKey("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData"))
        {
            SetFromData(PlayerPrefs.GetString("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData"));
            // InstantiateFigure has already incremented countFigure, so countFigure - 2 is the
            // last loaded figure, not the new Finish. Finish skips the bounds rollback, so a
            // transform is returned here.
            InstantiateFigure(FigureItem.EditorFigure.Finish).position = figures[countFigure - 2].endPos;
            figures[0].transform.FindChild("Canvas LINES").gameObject.SetActive(false);
        }
        if (PlayerPrefs.HasKey("IsEdit") && PlayerPrefs.HasKey("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData"))
        {
            SetFromData(PlayerPrefs.GetString("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData"));
        }
	}

    /// <summary>
    /// prefabsFigure is indexed by the enum value, so its order must follow
    /// FigureItem.EditorFigure. The previous last figure runs CheckOffsetPoints before its endPos
    /// and directionOnEnd are read below.
    /// </summary>
    public Transform InstantiateFigure(FigureItem.EditorFigure type)
    {
        if (countFigure > 0)
        {
            figures[countFigure - 1].CheckOffsetPoints();
        }
        figures[countFigure] = Object.Instantiate(prefabsFigure[(int)type]).GetComponent<FigureItem>();
        figures[countFigure].numInArray = countFigure;
        countFigure++;
        if (countFigure > 1)
        {
            // With a 300-radian step RotateTowards turns fully to directionOnEnd in one call; only
            // the yaw of the result is used.
            Vector3 newDirection = Vector3.RotateTowards(figures[countFigure - 1].transform.forward, figures[countFigure - 2].directionOnEnd, 300f, 100f);
            Quaternion rotation = Quaternion.LookRotation(newDirection);
            if (figures[countFigure - 2].directionOnEnd == Vector3.forward)
                figures[countFigure - 1].transform.eulerAngles = new Vector3(figures[countFigure - 1].transform.eulerAngles.x, 0f, figures[countFigure - 1].transform.eulerAngles.z);
            else
                figures[countFigure - 1].transform.eulerAngles = new Vector3(figures[countFigure - 1].transform.eulerAngles.x, rotation.eulerAngles.y, figures[countFigure - 1].transform.eulerAngles.z);
            
            // The new pivot sits at the previous endPos offset by directionOnEnd.
            figures[countFigure - 1].transform.position = figures[countFigure - 2].endPos + figures[countFigure - 2].directionOnEnd;

            figures[countFigure - 1].CheckOffsetPoints();
            // Only the new figure's end is checked. On failure it is removed, failedInstiate is
            // shown and null is returned, so callers setting .position on the result need a type
            // that cannot fail.
            if (!ClampGroundPos(figures[countFigure - 1].endPos) && type != FigureItem.EditorFigure.Finish)
            {
                DestroyLastFigure();
                failedInstiate.SetActive(true);
                return null;
            }
            Debug.Log("Instiate figure");
        }
        return figures[countFigure - 1].transform;
    }

    public void DestroyLastFigure()
    {
        if (countFigure > 0)
        {
            countFigure--;
            Destroy(figures[countFigure].gameObject);
            // The first EditorCheckRightPosition found has OnEnable run again, but only while at
            // least one figure remains.
            if (countFigure > 0 && FindObjectOfType<EditorCheckRightPosition>())
            {
                EditorCheckRightPosition[] temp = FindObjectsOfType<EditorCheckRightPosition>();
                if (temp[0])
                {
                    temp[0].OnEnable();
                }
            }
            Debug.Log("Destroy " + (countFigure + 1));
        }
    }

    public FigureItem GetLastFigure()
    {
        // The clamp keeps the index inside the array: with countFigure 0 it returns figures[0].
        return figures[Mathf.Clamp(countFigure - 1,0, figures.Length -1)];
    }

    /*
     * Data
     * data[0] = location_number
     * data[1] = location_name
     * data[2] = location_difficult
     * data[3...] = figure[0/1/2...] = type/pos.x/pos.y/pos.z/rot.angle
     */

    private void SetFromData(string data)
    {
        string[] divideData = data.Split('|');
        // The first three fields are the header and the last field is skipped; "a|b|c|f0|f1|"
        // splits into 6 parts, loads f0 and f1, and countFigure becomes 6 - 3 - 1 = 2.
        for (int x = 3; x < divideData.Length - 1; x++)
        {
            string[] divideFigure = divideData[x].Split('/');
            // The type field is parsed as a float and cast to int to pick the prefab.
            GameObject temp = Instantiate(prefabsFigure[(int)System.Convert.ToSingle(divideFigure[0])]);
            temp.transform.position = new Vector3(System.Convert.ToSingle(divideFigure[1]), System.Convert.ToSingle(divideFigure[2]), System.Convert.ToSingle(divideFigure[3]));
            // Only the yaw comes from the data; x and z rotation keep the prefab's values.
            temp.transform.rotation = Quaternion.Euler(temp.transform.rotation.eulerAngles.x, System.Convert.ToSingle(divideFigure[4]), temp.transform.rotation.eulerAngles.z);
            figures[x - 3] = temp.GetComponent<FigureItem>();
            figures[x - 3].numInArray = x - 3;
        }
        countFigure = (divideData.Length - 3 - 1);

        if (countFigure > 1)
            onRepeatEdit.Invoke();

        Debug.Log("Set level from data " + divideData.Length);

        // The whole array is walked and empty slots skipped; traceController must already be set,
        // which Start does before calling this.
        for (int i = 0; i < figures.Length; i++)
        {
            if (figures[i])
                traceController.AddFigure(figures[i]);
        }
    }

    public void SetFigureToController()
    {
        if (!traceController) return;
        
        // The controller's stack is cleared first, so every figure, including the Finish added
        // next, is re-added once before ConnectTrace.
        traceController.DeleteFromStackAllFigure();

        InstantiateFigure(FigureItem.EditorFigure.Finish).position = figures[countFigure - 2].endPos;
        for (int i = 0; i < figures.Length; i++)
        {
            if (figures[i])
                traceController.AddFigure(figures[i]);
        }
        traceController.ConnectTrace();

        // The reported count includes the Finish figure just added.
        Analytics.CustomEvent("CustomLocation: count figures", new Dictionary<string, object>
        {
            { "Count", countFigure },
        });
    }

    public void ToMenu()
    {
        CheckDataLevel();
        PlayerPrefs.SetString("LevelForLoad", "Level_00");
        Application.LoadLevel("Splash");
    }

    private void CheckDataLevel()
    {
        // Data shorter than 20 characters counts as an unsaved location and is removed.
        if (!PlayerPrefs.HasKey("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData") ||
            PlayerPrefs.GetString("Editor_" + PlayerPrefs.GetInt("Editor_ID") + "_figureData").Length < 20)
        {
            DeleteLocation();
        }
    }

    private void DeleteLocation()
    {
        // The newest room is found through Editor_Count_Room; with count 2 this deletes
        // Editor_RoomID_2 and the data under its stored id, then sets the count to 1, clamped to
        // 0..3.
        PlayerPrefs.DeleteKey("Editor_" + PlayerPrefs.GetString("Editor_RoomID_" + PlayerPrefs.GetInt("Editor_Count_Room")) + "_figureData");
        PlayerPrefs.DeleteKey("Editor_RoomID_" + PlayerPrefs.GetInt("Editor_Count_Room"));
        PlayerPrefs.SetInt("Editor_Count_Room", Mathf.Clamp(PlayerPrefs.GetInt("Editor_Count_Room") - 1, 0, 3));
    }

    private bool ClampGroundPos(Vector3 pos)
    {
        // True only for x in -21..17 and z in -36..33, ends included; y is ignored.
        if (pos.x < -21f || pos.x > 17f)
        {
            return false;
        }
        if (pos.z < -36f || pos.z > 33f)
        {
            return false;
        }
        return true;
    }
}
