using DG.Tweening;
using UnityEngine;

/// <summary>
/// One block of a tower. Move slides it back and forth along one axis until Stop; DoSize turns it
/// into a cut-off piece that falls away.
/// </summary>
public class StackCube : MonoBehaviour
{
    [SerializeField]
    protected Color m_Color = Color.white;
    protected const float FallDistance = 10f;
    protected const float FallTime = 2f;

    protected bool m_Moving;
    protected Direction m_Direction;
    protected float m_Speed;
    protected float m_Range;
    protected float m_Center;
    protected float m_Sign = 1f;

    public Color Color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public Vector3 Pos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public float PosX
    {
        get { return Pos.x; }
        set { Pos = new Vector3(value, Pos.y, Pos.z); }
    }

    public float PosY
    {
        get { return Pos.y; }
        set { Pos = new Vector3(Pos.x, value, Pos.z); }
    }

    public float PosZ
    {
        get { return Pos.z; }
        set { Pos = new Vector3(Pos.x, Pos.y, value); }
    }

    public Vector3 LocalScale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected float Axis
    {
        get { return m_Direction == Direction.X ? PosX : PosZ; }
        set
        {
            if (m_Direction == Direction.X)
                PosX = value;
            else
                PosZ = value;
        }
    }

    /// <summary>
    /// Starts range to one side of where the block stands and slides to range on the other side
    /// and back, at speed units a second.
    /// </summary>
    public void Move(Direction direction, float speed, float range)
    {
        m_Direction = direction;
        m_Speed = speed;
        m_Range = range;
        m_Center = Axis;
        Axis = m_Center - range;
        m_Sign = 1f;
        m_Moving = true;
    }

    public void Stop()
    {
        m_Moving = false;
    }

    void Update()
    {
        if (!m_Moving)
            return;
        float value = Axis + m_Sign * m_Speed * Time.deltaTime;
        if (Mathf.Abs(value - m_Center) >= m_Range)
        {
            value = m_Center + Mathf.Sign(value - m_Center) * m_Range;
            m_Sign = -m_Sign;
        }
        Axis = value;
    }

    /// <summary>
    /// Becomes the cut-off piece of that size at that place, which falls and is then removed.
    /// </summary>
    public void DoSize(Vector3 scale, Vector3 pos)
    {
        LocalScale = scale;
        Pos = pos;
        transform.DOMoveY(pos.y - FallDistance, FallTime).OnComplete(() => Destroy(gameObject));
    }
}
