/// <summary>
/// Quest drop monster cap of 8, and quest states running from kIdle to kEnd.
/// </summary>
public enum QuestEnum
{
	kMaxDropMonster = 8
}
public enum QuestState
{
	kIdle,
	kWaitLoading,
	kPlaying,
	kWarping,
	kBossAppear,
	kEnd
}
