using UnityEngine;

public class EditorInitPlay : MonoBehaviour
{

    void Awake()
    {
		// After removal, HasKey("IsEdit") is false and GetInt returns its default.
		PlayerPrefs.DeleteKey("IsEdit");//удаляем передачу сообщения edit
    }
}
