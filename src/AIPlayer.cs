/*
 * Drives a computer opponent by calling the inherited OnPointerDown itself instead of waiting for
 * a touch. Nothing happens until ActiveAI runs two seconds after Start. Each frame, Update
 * measures how far the moving cube is from the one below along the current axis. When that gap is
 * within m_Threshold, it presses with a two-in-three chance. OnPointerDown then re-rolls the
 * threshold, using a tight value during a combo run and a random looser one otherwise.
 */
using UnityEngine;

public class AIPlayer : Player
{
    protected float m_Threshold = 0f;
    
    protected bool m_IsCombo = false;
    protected bool m_AIStarted = false;
    protected int m_Hard;
    protected bool m_NeedSpawn = true;
    protected int m_CountCombo = 1;

    void ActiveAI()
    {
        m_AIStarted = true;
    }
    public override void Start()
    {
        base.Start();
        m_Threshold = m_PerfectStackSensibility;
        Invoke("ActiveAI", 2f);
        // Integer Random.Range excludes the top, so m_Hard is 2, 3 or 4. RandomCombo starts a
        // combo with chance 1/m_Hard, for example one in four when it is 4.
        m_Hard = Random.Range(2, 5);
    }

    void RandomCombo()
    {
        bool noCombo = Random.Range(0, m_Hard) > 0;
        m_IsCombo = !noCombo;
        Debug.Log("RandomCombo m_IsCombo: " + m_IsCombo);
        if (m_IsCombo)
        {
            // A run lasts 1 to 9 presses, and each later press decrements it.
            m_CountCombo = Random.Range(1, 10);
            Debug.Log("RandomCombo m_CountCombo: " + m_CountCombo);
        }
    }

    public void Update()
    {
        if (IsDead || !m_Started || !m_HasInternet || !m_AIStarted)
        {
            return;
        }
        float distance = 0;
        switch (Direction)
        {
            case Direction.X:
                distance = Mathf.Abs(m_CurrentCube.PosX - m_PrevCube.PosX);
                break;
            case Direction.Z:
                distance = Mathf.Abs(m_CurrentCube.PosZ - m_PrevCube.PosZ);
                break;
        }
        // calculate end game here
        if (m_CurrentCube.LocalScale.x <= 0.2f || m_CurrentCube.LocalScale.z <= 0.2f)
        {
            Vector3 deltaPos = m_CurrentCube.Pos - m_PrevCube.Pos;
            // True only when the offset on that axis is just past the cube's own size, by less
            // than 0.2. With a scale of 0.15, that is an offset between 0.15 and 0.35.
            bool outZ = Mathf.Abs(deltaPos.z) > m_CurrentCube.LocalScale.z && Mathf.Abs(deltaPos.z) < m_CurrentCube.LocalScale.z + 0.2f;
            bool outX = Mathf.Abs(deltaPos.x) > m_CurrentCube.LocalScale.x && Mathf.Abs(deltaPos.x) < m_CurrentCube.LocalScale.x + 0.2f;
            if(outZ || outX)
            {
                OnPointerDown();
                return;
            }
        }

        if (distance <= m_Threshold)
        {
            // The integer range is 0..2, so a press happens on two of three eligible frames.
            bool isdown = Random.Range(0, 3) > 0;
            if (isdown)
            {
                OnPointerDown();
            }
        }
    }

    public override void OnPointerDown()
    {
        base.OnPointerDown();
        if (m_IsCombo)
        {
            m_CountCombo--;
            if (m_CountCombo <= 0)
            {
                m_IsCombo = false;
            }
            Debug.Log("m_CountCombo: " + m_CountCombo);
        }
        else
        {
            RandomCombo();
        }
        
        // This is decided after the press, so it sets the threshold for later presses. With
        // m_CountCombo 3, the next three presses use the tight value, and the third of them,
        // bringing the count to 0, sets a random one again.
        if (m_IsCombo)
        {
            m_Threshold = m_PerfectStackSensibility;
        }
        else
        {
            // Float Random.Range is inclusive. With a sensibility of 0.05, the next press accepts
            // any gap from 0.05 up to 0.2.
            m_Threshold = Random.Range(m_PerfectStackSensibility, 0.2f);
        }
    }
}
