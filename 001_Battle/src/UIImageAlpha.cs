/*
 * Applies the configured alpha to a CanvasRenderer once at start.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIImageAlpha : MonoBehaviour {
    public CanvasRenderer cr;
    public float alpha;

	void Start () {
        cr.SetAlpha(alpha);
	}
	
	void Update () {
		
	}
}
