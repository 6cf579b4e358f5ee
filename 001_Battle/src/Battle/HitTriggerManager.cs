/*
 * Declares a singleton class that adds no members beyond its base.
 */
using UnityEngine;
using Battle.Enum;

namespace Battle
{
    using Battle.Commom;
    using Battle.Effect;
    using M;
    using M.Effect;

    public class HitTriggerManager : M.BaseISingleton<HitTriggerManager>
    {
    }
}
