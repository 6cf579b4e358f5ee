/*
 * Keeps an effect facing the same way as its parent. Each frame, it copies the parent's 0 or 180
 * degree y turn and sets the sign of its own x scale to match.
 */
using UnityEngine;

public class OnParticleCollisionManagers : MonoBehaviour {


    private Rigidbody2D _rigidbody;
    public Vector3 _Velocity;
    private int id;
    public Transform _parent;
	// Use this for initialization
	void Start () {
		// Without an assigned parent, the transform's own parent is used.
		if(_parent == null)
        {
            _parent = transform.parent;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The angle is truncated to int, so 180.4 counts as turned while 179.9 does not. Turned
        // means a 180 degree y rotation and a negative x scale; anything else means no rotation
        // and a positive x scale.
        if ((int)_parent.transform.localEulerAngles.y == 180)
        {
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            if (gameObject.transform.localScale.x > 0)
            {
                gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            }
        }
        else
        {
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            if (gameObject.transform.localScale.x < 0)
            {
                gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            }
        }
    }

    void OnEnable()
    {
    }
}
