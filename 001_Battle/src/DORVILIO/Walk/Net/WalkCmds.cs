/*
 * Command names sent to the server for entering and leaving the walk world and for broadcasting
 * movement and actions.
 */
namespace DORVILIO.Walk.Net
{
    public class WalkCmds
    {
        ///<summary>进入世界WalkEnter</summary>
        public const string ENTER_WORLD = "W.E";
        ///<summary>离开世界WalkLeave</summary>
        public const string LEAVE_WORLD = "W.L";
        ///<summary>广播走动WalkBrodcast</summary>
        public const string BROADCAST_WALK = "W.B";
        ///<summary>Actions</summary>
        public const string BROADCAST_ACT = "W.A";
    }
}
