using UnityEngine;

/// <summary>
/// Every frame, Update copies the inspector values into the static fields. While this component is
/// active, the statics always follow the inspector.
/// </summary>
public class TestNum : MonoBehaviour
{
    public static float vx=0.2f;
    public static float vy=0.22f;
    public static float v=0.03f;

    public static float H=0.8f;

    public float _H;
    public float _vx = 0.1f;
    public float _vy = 0.35f;
    public float _v = 0.04f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        vx = _vx;
        vy = _vy;
        v = _v;
        H = _H;
    }
}
