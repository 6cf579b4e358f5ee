/*
 * A plain role subclass that adds nothing to RoleBase.
 */
using M;
using M.Effect;
using M.Common;
public class Enmey : RoleBase {

	public Enmey()
	{
		
	}
}
