/// <summary>
/// Navigation avoidance costs for each kind, from TownObject at 1 up to Summon at 95.
/// </summary>
public enum NavAvoidanceCost
{
	TownObject = 1,
	Hero = 50,
	Enemy = 80,
	Rush = 30,
	RushPierce = 90,
	Summon = 95
}
