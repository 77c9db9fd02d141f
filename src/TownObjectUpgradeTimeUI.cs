/*
 * Stores the town object given through SetTownObject alongside a build-time fill sprite and label.
 */
using UnityEngine;
using System.Collections;

public class TownObjectUpgradeTimeUI : MonoBehaviour 
{
	TownObject _onwer;
	
	public UISprite _filledSprite_BuildTime;
	public UILabel _label_BuildTime;
	
	public void SetTownObject(TownObject townObject)
	{
		_onwer = townObject;
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	IEnumerator UpdateBuildTime()
	{
		yield break;
	}
}
