/*
 * Registers its first instance as the shared Instance and hides it on load.
 */
using UnityEngine;

public class GuildBattleResultUI : MonoBehaviour 
{
	public static GuildBattleResultUI Instance;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			gameObject.SetActive(false);
		}
		
	}


	// Use this for initialization
	void Start () 
	{

	
	}
}
