/*
 * Runs a switch to the main role for its Aoyi and back. ChangeToAoyi records the current role and
 * sets WaitToChange. UpdateAoyi, called from Update, asks for the swap until Enter moves the state
 * to Changing. Once the swap ends, it subscribes OnRoleSetState on the main role, sets PlayAoyi
 * and triggers OnClickAY. That callback switches back to the recorded role when the Aoyi status
 * ends.
 */
using UI = UnityEngine.UI;
using Battle;
using PRO = Property;

namespace ChangePlay
{
    public partial class FightChangePlay
    {
        private class AoyiVo
        {
            public StateAoyi state;
            public RoleBase lastRole;
        }

        public enum StateAoyi
        {
            None,
            WaitToChange,
            Changing,
            PlayAoyi
        }

        private AoyiVo aoyiVo;
        private StateAoyi stateAoyi
        {
            get
            {
                if (aoyiVo == null)
                    return StateAoyi.None;
                return aoyiVo.state;
            }
            set
            {
                if (aoyiVo != null)
                    aoyiVo.state = value;
                if (value == StateAoyi.None)
                    aoyiVo = null;
            }
        }

        public bool ChangeToAoyi()
        {
            if (!canChangePlay)
                return false;

            if (mainRole == roleCur)
                return false;

            // Needs at least 1000 rage, which reads 0 while the main role is dead; the rage is not
            // spent here.
            if (rage < 1000)
                return false;

            aoyiVo = new AoyiVo();
            aoyiVo.state = StateAoyi.WaitToChange;
            aoyiVo.lastRole = roleCur;

            return true;
        }

        private void UpdateAoyi()
        {
            switch (stateAoyi)
            {
                case StateAoyi.WaitToChange:
                    // Repeats each frame while Change refuses, for example while another swap
                    // runs.
                    Change(mainRole, true);
                    break;
                case StateAoyi.Changing:
                    if (!isChanging)
                    {
                        roleCur.OnSetStatus += OnRoleSetState;

                        stateAoyi = StateAoyi.PlayAoyi;
                        InGameManager.I.fightEntrance.fightUI.OnClickAY();
                    }
                    break;
            }

        }
    }
}
