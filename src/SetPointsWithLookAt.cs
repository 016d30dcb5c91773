using UnityEngine;

public class SetPointsWithLookAt : MonoBehaviour {

    public int startNum = 0;
    public int endNum;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            for (int i = 0; i < endNum - startNum; i++)
            {
                MidRotPoint(i + startNum);
            }
        }
    }

    /// <summary>
    /// Sets pitch to the average look-at pitch toward objects index..index+9. All ten names must
    /// exist, and i = 0 looks at itself.
    /// </summary>
    void MidRotPoint(int index)
    {
        Transform obj = GameObject.Find(string.Empty + index).transform;
        Vector3 rotObj = obj.localEulerAngles;
        float sum = 0;
        for (int i = 0; i < 10; i++)
        {
            // origin is the same object as obj, so each LookAt moves obj until the final rotation
            // is written.
            Transform origin = GameObject.Find(string.Empty + index).transform;
            Transform target = GameObject.Find(string.Empty + (index + i)).transform;
            origin.position = origin.position;
            origin.LookAt(target);
            sum += Mathf.DeltaAngle(0f, origin.localEulerAngles.x);
        }
        obj.localRotation = Quaternion.Euler(sum/10f, rotObj.y, rotObj.z);
    }
}
