/*
 * Holds one user's position, rotation, target position, velocity, state and uid. The setters
 * assign values, and SetUserVo copies all fields from another instance. LimitCompare reports
 * whether another snapshot's position differs past fixed per-axis limits.
 */
using UnityEngine;

public class UserVo {
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 targetPos;
	public Vector3 velocity;
	
	public int state;
	public int uid;
	public UserVo()
	{
		position = Vector3.zero;
		rotation = Vector3.zero;
		targetPos = Vector3.zero;
		velocity = Vector3.zero;
		uid      = 0;
		state    = 0;
	}

	/// <summary>
	/// Vector3 is a struct, so the copy holds values that later changes to the source do not
	/// affect.
	/// </summary>
	public void SetUserVo(UserVo userData)
	{
		position = userData.position;
		rotation = userData.rotation;
		targetPos = userData.targetPos;
		velocity = userData.velocity;
		state = userData.state;
		uid = userData.uid;
	}

	public bool LimitCompare(UserVo targetUserVo)
	{
		float dx = targetUserVo.position.x - position.x;
		float dy = targetUserVo.position.y - position.y;
		float dz = targetUserVo.position.z - position.z;

		float dr = targetUserVo.position.y - position.y;
		if(dx<0) dx=-dx;
		if(dy<0) dy=-dy;
		if(dz<0) dz=-dz;
		if(dr<0) dr=-dr;

		// Uses per-axis absolute differences: 0.8 in x gives true, while 0.5 in x and 0.1 in y
		// give false. dr is taken from the y difference, as dy is.
		if(dx>0.7 || dy>0.15 || dz>0.7 || dr>3)
		{
			return true;
		}

		return false;
	}

	public void SetPosition(Vector3 p)
	{
		if(position != p)
		{
			position = p;
		}
	}
	
	public void SetRotation(Vector3 r)
	{
		if(rotation != r)
		{
			rotation = r;
		}
	}
	
	public void SetTargetPos(Vector3 t)
	{
		if(targetPos != t)
		{
			targetPos = t;
		}
	}
	
	public void SetVelocity(Vector3 v)
	{
		velocity = v;
	}
	
	public void SetState(int s)
	{
		if(state != s)
		{
			state = s;
		}
	}
	
	public void SetUID(int u)
	{
		uid = u;
	}
}
