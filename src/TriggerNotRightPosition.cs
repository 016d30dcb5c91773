/*
 * Marks a figure placement as wrong while this trigger keeps overlapping another figure, and lifts
 * the mark once the overlap ends. Enter and stay events record times; Update sets forcedPosition
 * and clears rightPosition on checkPos after an overlap lasts over 0.04 s, and clears
 * forcedPosition when no stay has come for over 0.03 s.
 */
using UnityEngine;

public class TriggerNotRightPosition : MonoBehaviour {

    private EditorCheckRightPosition m_checkPos;
    private float m_LastTimeInCollider;
    private float m_StartTimeInCollider;

	void OnTriggerEnter(Collider other)
    {
        if (!m_checkPos) m_checkPos = FindObjectOfType<EditorCheckRightPosition>();
        if (!m_checkPos) return;
        Debug.Log("enter " + other.transform.root.GetInstanceID() + " to  " + m_checkPos.prevFigure.transform.GetInstanceID());
        // Touching the previous figure calls DestroyLastStraight on the current figure before
        // timing starts; colliders under this object's own root are ignored.
        if (other.transform.root == m_checkPos.prevFigure.transform)
        {
            m_checkPos.curFigure.DestroyLastStraight();
            m_StartTimeInCollider = Time.time;
            m_LastTimeInCollider = Time.time;
        }
        else if(other.transform.root.GetInstanceID() != transform.root.GetInstanceID())
        {
            m_StartTimeInCollider = Time.time;
            m_LastTimeInCollider = Time.time;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (!m_checkPos) m_checkPos = FindObjectOfType<EditorCheckRightPosition>();
        if (other.transform.root.GetInstanceID() != transform.root.GetInstanceID())
        {
            m_LastTimeInCollider = Time.time;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!m_checkPos) m_checkPos = FindObjectOfType<EditorCheckRightPosition>();
        if (m_checkPos)
        {
            m_checkPos.forcedPosition = false;
            m_LastTimeInCollider = 0f;
            m_StartTimeInCollider = 0f;
        }
    }

    void Awake()
    {
        // Exists only in the scene named Editor.
        if (Application.loadedLevelName != "Editor") Destroy(gameObject);
    }

    void Update()
    {
        // Zero times mean no overlap is in progress, so nothing is decided.
        if (!m_checkPos || m_LastTimeInCollider == 0f || m_StartTimeInCollider == 0f)
            return;
        if (m_checkPos.forcedPosition && Time.time - m_LastTimeInCollider > 0.03f)
        {
            m_checkPos.forcedPosition = false;
            m_LastTimeInCollider = 0f;
            m_StartTimeInCollider = 0f;
        }
        else if (Time.time - m_StartTimeInCollider > 0.04f)
        {
            m_checkPos.forcedPosition = true;
            m_checkPos.rightPosition = false;
        }
    }
}
