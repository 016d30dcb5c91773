using UnityEngine;

public class HeadRotaionLimit : MonoBehaviour {

    void LateUpdate()
    {
        // Runs in LateUpdate, after animation. Pitch from eulerAngles comes in the range 0..360.
        transform.localRotation = Quaternion.Euler(Mathf.Clamp(transform.localRotation.eulerAngles.x, -5f, 5f),
                                                    transform.localRotation.eulerAngles.y,
                                                    transform.localRotation.eulerAngles.z);
    }
}
