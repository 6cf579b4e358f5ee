/*
 * Interface that returns two AIVo data sets and applies an AIChangeVo to a role.
 */
namespace AI
{
	public interface IAIData  {

		AIVo AtkData();
		AIVo HurtUpData();

		void CaseType(AIChangeVo vo, RoleBase role); 
	}
}
