using UnityEngine;

namespace Game
{
    public class RotateObject : MonoBehaviour
    {
        [SerializeField]
        Vector3 m_Rotation;
        public Vector3 Rotation
        {
            get
            {
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
            }
        }
        Transform m_MyTransf;
        [SerializeField]
        float m_Speed = 1f;
        // Start is called before the first frame update
        void Start()
        {
            m_MyTransf = transform;
        }

        // Update is called once per frame
        void Update()
        {
            // Rotation is in degrees per second on each axis, scaled by speed. Time.deltaTime
            // keeps the spin rate independent of frame rate.
            m_MyTransf.Rotate(this.Rotation * m_Speed * Time.deltaTime);
        }

    }
}
