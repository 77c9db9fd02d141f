/// <summary>
/// Result codes of a shard request, with kSuccess as value zero.
/// </summary>
public enum GetShardResult
{
	kSuccess,
	kFail,
	kShardLack,
	kGetShardFull,
	kJuwelLack,
	kHeroInvenFull,
	kNoPlayAdv
}
