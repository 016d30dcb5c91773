/*
 * When J is pressed, smooths the pitch of the objects named startNum to endNum - 1, each found by
 * name with GameObject.Find.
 */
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

    void MidRotPoint(int index)
    {
        Transform obj = GameObject.Find(string.Empty + index).transform;
        Vector3 rotObj = obj.localEulerAngles;
        float sum = 0;
        for (int i = 0; i < 10; i++)
        {
            // Each LookAt turns obj; its final rotation is written after the loop.
            Transform target = GameObject.Find(string.Empty + (index + i)).transform;
            obj.LookAt(target);
            // DeltaAngle maps 350° to -10°, so pitches on either side of zero average correctly.
            sum += Mathf.DeltaAngle(0f, obj.localEulerAngles.x);
        }
        obj.localRotation = Quaternion.Euler(sum/10f, rotObj.y, rotObj.z);
    }
}
