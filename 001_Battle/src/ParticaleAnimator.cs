using UnityEngine;

public class ParticaleAnimator : MonoBehaviour {

    double lastTime;
    ParticleSystem particle;
	// Use this for initialization
	void Awake () {
        particle = GetComponent<ParticleSystem>();
	}

    void Start(){
    	lastTime = Time.realtimeSinceStartup;
    }	
	// Update is called once per frame
	void Update () {
		// Real-time step since the previous frame, so the effect runs while the game time is
		// paused.
		float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
		// restart true resets the system every frame before simulating; any exception is
		// discarded.
		try{particle.Simulate(deltaTime,true,false);}catch{}
		lastTime = Time.realtimeSinceStartup;
	}
}
