/*
 * Scrolls the mesh's main texture sideways without end. An iTween value tween takes x from 0 to 1
 * over loopTime seconds, UpdateValue writes each value into the material's offset, and Complete
 * restarts the tween with the same stored hashtable.
 */
using System.Collections;
using UnityEngine;

public class LoopUV : MonoBehaviour {

    public float loopTime = 4f;
    private MeshRenderer mr;
    private Vector2 offset;
    private Hashtable ht;
    private Material m;
	void Start () {
        mr = gameObject.GetComponent<MeshRenderer>();
        // renderer.material gives this renderer its own material instance, so other users of the
        // asset do not scroll.
        m = mr.material;

        offset = m.mainTextureOffset;

        ht = new Hashtable();
        ht.Add("from", 0f);
        ht.Add("to", 1f);
        ht.Add("time", loopTime);
        ht.Add("onupdate", "UpdateValue");
        ht.Add("oncomplete", "Complete");

        iTween.ValueTo(gameObject, ht);

    }

    void UpdateValue(float v)
    {
        offset.x = v;
        m.mainTextureOffset = offset;
    }
    void Complete()
    {
        iTween.ValueTo(gameObject, ht);

        return;
    }
}
