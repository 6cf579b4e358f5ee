/*
 * An enemy flying role that adds nothing to the RoleFly behaviour it inherits.
 */
using UnityEngine;

public class EnemyFly : RoleFly {

	public EnemyFly()
	{
		
	}
}
