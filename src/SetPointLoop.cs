using UnityEngine;

public class SetPointLoop : MonoBehaviour {

    public int endNum;
    public float radius = 2f;
    /// <summary>
    /// On J, the objects named "0" through endNum-1 are placed.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            for (int i = 0; i < endNum; i++)
            {
                MidRotPoint(i);
            }
        }
    }

    void MidRotPoint(int index)
    {
        Transform obj = GameObject.Find(string.Empty + index).transform;
        obj.position = new Vector3(0, 0, -radius);
        // Every call starts from (0,0,-radius) and turns index steps of 360/endNum about the x axis;
        // for example, endNum 8 puts point 3 at 135°.
        obj.RotateAround(Vector3.zero, Vector3.right, 360f / endNum * index);
    }
}
