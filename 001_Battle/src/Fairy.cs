/*
 * A friendly companion that trails a target and attacks periodically. Each physics step it lerps
 * toward the target plus offset and mirrors its scale and facing to match the target. Starting one
 * second after Start and then every three seconds, it checks for opponents on the side it faces;
 * if there are any, it locks one and plays Attack. InitTarget must have been called before the
 * first FixedUpdate, because move reads target.
 */
using UnityEngine;
using LitJson;

public class Fairy : RoleBase {

	public Fairy()
	{
		
	}

	[HideInInspector]
	public GameObject target;
	public Vector3 offset;
	public float speed;
	private Transform transf;
	private float orginScaleX;
	private Vector3 vecScale;

	protected override void Awake()
	{
		m_stageObject = this;
		m_gameObject = this.gameObject;
		m_transform = transform;
		
		//动作
		animator = this.gameObject.GetComponentInChildren<Animator>();
		defaultHitParticle = GetComponentInChildren<Battle.DefaultHitParticle>();
		
		ProcessApplyRootMotion();
		originalInfo.animator = animator;
		
		SetTag("Friend");
	}

	protected override void Start()
	{
		InitCustomSMBs();
		transf = transform;
		orginScaleX = transf.localScale.x;
		vecScale = transf.localScale;

		InvokeRepeating("InitFairyVars",1f,3f);
		
	}

	public void InitTarget(GameObject go)
	{
		target = go;
	}

	void InitFairyVars()
	{
		if(!IsButtle())
			return;

		Battle.IHit enemy = GetEnemy();
		if(enemy != null)
			lockTargets = new Battle.IHit[]{enemy};
		else
			lockTargets = new Battle.IHit[]{};

		animator.CrossFadeInFixedTime("Attack",0,0,0);
		curretStuts = "Attack";
	}

	bool IsButtle()
	{
		// Opponents at or beyond its own x count as right and the rest as left. With no opponents
		// at all, it never attacks.
		int rightNum=0 ;
		int leftNum = 0;
		foreach(RoleBase role in GameInfo.OpponentStageObjects.All)
		{
			if(role.transform.position.x >= transform.position.x)
			{
				rightNum ++;
			}else
			{
				leftNum ++;
			}
		}
		
		if(leftNum == 0 && rightNum == 0)
			return false;
		else if(Face == "right" && rightNum >= 1)
			return true;
		else if(Face == "left" && leftNum >=1)
			return true;
		
		return false;
	}

	Battle.IHit GetEnemy()
	{
		// Returns the first opponent on either side; IsButtle has already ensured the list is not
		// empty.
		return GameInfo.OpponentStageObjects.All[0];
	}


	protected void move()
	{
		transf.position = Vector3.Lerp(transf.position,target.transform.position+offset,Time.deltaTime*speed);
		
		// Any target scale x below 1, not only a negative one, mirrors the fairy.
		if(target.transform.localScale.x <1)
		{
			vecScale.x = orginScaleX *(-1);
			
		}else{
			vecScale.x = orginScaleX;
		}
		
		transf.localScale = vecScale;
		
		if(transf.localScale.x >0)
		{
			SetFace("right");
		}else{
			SetFace("left");
		}
	}
	
	protected override void FixedUpdate()
	{
		move();
		
	}
	
	
	protected override void LateUpdate( )
	{
		
	}
}
