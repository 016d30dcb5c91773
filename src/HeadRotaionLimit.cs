using UnityEngine;

public class HeadRotaionLimit : MonoBehaviour {

    void LateUpdate()
    {
        // Runs in LateUpdate, after animation. Pitch from eulerAngles comes in the range 0..360, so it
        // is folded into -180..180 before clamping.
        transform.localRotation = Quaternion.Euler(Mathf.Clamp(Mathf.DeltaAngle(0f, transform.localRotation.eulerAngles.x), -5f, 5f),
                                                    transform.localRotation.eulerAngles.y,
                                                    transform.localRotation.eulerAngles.z);
    }
}
