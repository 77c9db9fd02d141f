using System;
using UnityEngine;

/// <summary>
/// A building of the attacked town in a town battle. It never moves or attacks; heroes destroy it
/// for its loot. Its stats come from the town object table row of its info.
/// </summary>
public class TownObjectCharacter : Character
{
	TownObjectInfo _info;
	public TownObjectInfo Info { get { return _info; } }

	public override void Awake()
	{
		_groupID = -1;
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override float GetAttackPoint(SkillInfoTableData skill, int HitCount)
	{
		return 0f;
	}

	public override float GetDefencePoint()
	{
		float optionPoint = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		float optionRate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		return (float)Math.Round((int)_defence * (1f + optionRate / 10000f) + optionPoint);
	}

	public override void UpdateMaxHp()
	{
	}

	/// <summary>
	/// Sets the building up from its info. attributeID is the attribute the building defends with;
	/// 0 takes the table's attribute without element.
	/// </summary>
	public void LoadTownObject(TownObjectInfo info, int attributeID)
	{
		_info = info;
		_isEnemy = true;
		_isTownObject = true;

		TownObjectTableData data = info.tableData;
		if (data == null)
			return;

		tableID = data.ID;
		_attack = 0;
		_defence = data.Defense;
		_hp = data.HP;
		_maxHp = data.HP;
		_runSpeed = 0f;
		_dashSpeed = 0f;
		_moveActive = false;
		_level = data.Grade;

		CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
		_radius = capsule != null ? capsule.radius : 1f;

		if (attributeID > 0)
			_attributeTableData = Table<AttributeTableData>.GetProperty(attributeID);
		else
			_attributeTableData = Array.Find(Table<AttributeTableData>.DataList, val => val != null && val.AttackAttributeType == OptionTypeEnum.kNONE_OPTION);
		if (_attributeTableData != null)
			_attributeID = _attributeTableData.ID;
	}
}
