/*
 * Returns a new AIVo with an empty entry list, so no actions are defined.
 */
using System.Collections.Generic;

namespace AI {
    public class NoneData : BaseCommon {
        public override AIVo AtkData() {
            var vo = new AIVo();
            vo.data = new List<AIActionVo>();
            return vo;
        }
    }
}
