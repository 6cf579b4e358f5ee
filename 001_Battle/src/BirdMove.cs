using UnityEngine;

public class BirdMove : MonoBehaviour
{
    public Animator animator;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Layer 0 is the base layer; normalizedTime reaching 1 means one loop of the current state
        // is done.
        var state = animator.GetCurrentAnimatorStateInfo(0);
        if(state.normalizedTime >= 1)
        {

        }
    }

    private void OnEnable()
    {
        // The fly state restarts each time the object is enabled.
        animator.PlayInFixedTime("fly");
    }
}
