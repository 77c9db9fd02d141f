using UnityEngine;

/// <summary>
/// A reserve hero of the support team in a town battle. Using it (for gems, checked by the server)
/// brings the hero into the fight beside the active hero, once.
/// </summary>
public class TownBattleHeroSlotUI : MonoBehaviour
{
	public HeroInfo _info;

	public UISprite _heroIcon;
	public UISprite[] _sprite_grade;
	public UILabel _label_Level;
	public UILabel _label_Cost;
	public GameObject _usedObj;
	public GameObject _closeObj;

	bool _isUsed;

	public void SetHeroInfo(HeroInfo info)
	{
		_info = info;
		_isUsed = false;
		_usedObj.SetActive(false);
		_closeObj.SetActive(info == null);

		if (info == null)
		{
			_heroIcon.spriteName = string.Empty;
			return;
		}

		_heroIcon.spriteName = info.tableData.IconID;
		for (int i = 0; i < _sprite_grade.Length; i++)
		{
			_sprite_grade[i].gameObject.SetActive(info.tableData.Grade > i);
		}
		_label_Level.text = string.Format("Lv{0}", info.level);
		_label_Cost.text = Table<GlobalTableData>.GetProperty("TownBattleUsePlacementHeroCost").Note.ToString();
	}

	/// <summary>
	/// The battle is over or not running: no slot can be used.
	/// </summary>
	public void SetClose()
	{
		_closeObj.SetActive(true);
	}

	public void OnClickSlot()
	{
		if (_info == null || _isUsed || _closeObj.activeSelf)
			return;

		if (TownBattleManager.Instance.State != TownBattleState.kPlaying)
			return;

		TownBattleUI.Instance.SendTownBattleUsePlacementHero(_info.uid);
	}

	/// <summary>
	/// The server agreed: the hero joins the battle at the active hero's position.
	/// </summary>
	public void UseHero()
	{
		_isUsed = true;
		_usedObj.SetActive(true);

		HeroTableData heroProperty = _info.tableData;
		GameObject res = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + heroProperty.DataCode);
		if (res == null)
			return;

		Character player = PlayerManager.Instance.GetPlayCharacter();
		GameObject obj = (GameObject)Instantiate(res, player.transform.position, player.transform.rotation);
		HeroCharacter hero = obj.AddComponent<HeroCharacter>();
		hero.SetHeroData(heroProperty, _info, UserInfo.Instance.Guild_Skill.guildBuff);
		hero._bAuto = true;
		hero._isFriendHero = true;
		CharacterManager.Instance.AddCharacter(hero);
		hero.MoveSet(player.transform.localPosition);
		hero.ChangeState(CharacterStateType.eShow);
	}
}
