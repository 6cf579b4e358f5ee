using Battle;
using UnityEngine;

/// <summary>
/// Destroys this bullet when it enters a trigger on the Enemy layer.
/// </summary>
public class BulletOnCollision : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject bj = other.gameObject;
        if (bj.layer == LayerMask.NameToLayer(CollisionLayer.Enemy.ToString()))
        {
            Destroy(gameObject);
            print("HHHHHHHHHHH");
        }
    }

   
}
