/*
 * Exposes a single static SpawnPoolsDict, shared by all callers, as Pools.
 */
using UnityEngine;
using PathologicalGames;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
