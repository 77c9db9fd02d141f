/// <summary>
/// Town battle states from kIdle at 0 to kEnd at 5, including kPause.
/// </summary>
public enum TownBattleState
{
	kIdle,
	kWaitLoading,
	kWaitStart,
	kPlaying,
	kPause,
	kEnd
}
