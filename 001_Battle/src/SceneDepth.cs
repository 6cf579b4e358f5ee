/*
 * Gives scene layers a horizontal parallax: each SceneDepth sets its x to its starting x plus the
 * OnUpdate value times a ratio chosen by its layer type.
 */
using UnityEngine;

public enum RatioFarType
{
    Ground,
    Far0,
    Far1,
    Far2,
    Far3,
    Front
};

public class SceneDepth : MonoBehaviour
{
    private Transform tf;

    private float xInit;

    [SerializeField]
    private RatioFarType type = RatioFarType.Ground;	
    [SerializeField]
    private float ratioFar = 1f;

    private void Awake()
    {
        tf = GetComponent<Transform>();
        xInit = tf.position.x;

        Setdata();
    }

    /// <summary>
    /// Far and Front types overwrite the serialized ratioFar; Ground keeps it, but OnUpdate ignores
    /// Ground.
    /// </summary>
    private void Setdata()
    {
        switch (type)
        {
            case RatioFarType.Far0:
                ratioFar = 0.4f;
                break;
            case RatioFarType.Far1:
                ratioFar = 0.65f;
                break;
            case RatioFarType.Far2:
                ratioFar = 0.85f;
                break;
            case RatioFarType.Far3:
                ratioFar = 0.95f;
                break;
            case RatioFarType.Front:
                ratioFar = 1f;
                break;
        }
    }

    public void OnUpdate(float _x)
    {
        if (type == RatioFarType.Ground || tf == null)
            return;

        Vector3 pos = tf.position;
        // Example: Far0 with _x 10 sits 4 units from its start x.
        pos.x = xInit + _x * ratioFar;

        tf.position = pos;
    }
}
