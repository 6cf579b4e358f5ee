/// <summary>
/// How a view is kept when it is hidden: NoCache destroys it (it is loaded again next time), the
/// other types keep it hidden in UICache; every type but Always is dropped by UICache.ClearCache.
/// </summary>
public class UICacheVo
{
	public CacheType cacheType = CacheType.NoCache;
}
