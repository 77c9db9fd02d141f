/*
 * Fills one hero card for the team battle overlay from a HeroCharacter and keeps watching that
 * hero. SetHeroSlot sets the portrait, level, enchant, grade stars, attribute icon, skill slots
 * and equipment slots, and it stores the hero. Update then reads the stored hero's HP each frame
 * and dims the card once the hero dies.
 */
using UnityEngine;

public class PvpTeamHeroSlot : MonoBehaviour {
	public UIButton _heroSlotButton;
	public UISprite _heroIcon;
	public UISprite _heroAttributeIcon;
	public UISprite _heroAttributeBack;
	//레벨, 인챈트 표시 라벨
	public UILabel	_label_Level;
	public UILabel	_label_Enchant;
	
	public UISlider _hpSlider;
	public UISprite _sprite_block;
	public UITable 	_gradeTable;
	public UISprite[]	_sprite_grade;
	
	public PvpTeamHeroSkillSlot[] 	_heroSkillSlot;
	public PvpTeamHeroSkillSlot	_heroAccSkillSlot;
	
	public PvpTeamHeroEquipSlot _heroEquipWeaponSlot;
	public PvpTeamHeroEquipSlot	_heroEquipArmorSlot;
	public PvpTeamHeroEquipSlot _heroEquipAccessorySlot;
	public UISprite _spriteTransLevelGuard;

	private HeroCharacter 	_hero;

	private bool 			_isHeroDead;

	public void SetHeroSlot(HeroCharacter heroCharacter)
	{
		// Update reads this reference, so the card stays live after setup.
		_hero = heroCharacter;
		_heroIcon.spriteName = heroCharacter.Data.IconID;
		_label_Level.text = string.Format("Lv {0}", (int)heroCharacter._level);
		
		if(0 < (int)heroCharacter._enchant )
		{
			_label_Enchant.transform.parent.gameObject.SetActive(true);
			_label_Enchant.text = string.Format("+{0}", (int)heroCharacter._enchant);
		}
		else
			_label_Enchant.transform.parent.gameObject.SetActive(false);
		
		
		//딤드처리
		_isHeroDead = false;
		if(_sprite_block.gameObject.activeSelf == true)
		{
			_sprite_block.gameObject.SetActive(false);
		}
		
		if(null != _sprite_grade)
		{
			for(int gi=0; gi<_sprite_grade.Length; ++gi)
			{
				// Only the first Grade stars light up. For example, grade 3 with five sprites
				// turns on indices 0 to 2.
				_sprite_grade[gi].gameObject.SetActive( heroCharacter.Data.Grade > gi );
			}
		}
		if( _gradeTable )
		{
			// The table must lay out again because the set of visible stars changed.
			_gradeTable.repositionNow = true;
		}
		
		if(null != _heroAttributeIcon && null != _heroAttributeBack)
		{
			if( 0 < heroCharacter._attributeID )
			{
				AttributeTableData attributeData = Table<AttributeTableData>.GetProperty((int)heroCharacter._attributeID);
				// The attribute ID is first tried as an attribute row, then as an equipment item
				// whose AttributeID is used. If neither matches, the default icon and the grade-0
				// back are shown.
				if( null == attributeData )
				{
					EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty((int)heroCharacter._attributeID);
					AttributeTableData eqAttributeData = (null != equipData) ? Table<AttributeTableData>.GetProperty(equipData.AttributeID) : null;
					if( null != eqAttributeData )
					{
						_heroAttributeIcon.spriteName = eqAttributeData.IconID;
						_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(eqAttributeData.AttackAttributeGrade);
					}
					else
					{
						_heroAttributeIcon.spriteName = EquipItemTableData.AttrIconDefault;
						_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
					}
				}
				else
				{
					_heroAttributeIcon.spriteName = attributeData.IconID;
					_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attributeData.AttackAttributeGrade);
				}
			}
			else
			{
				_heroAttributeIcon.spriteName = EquipItemTableData.AttrIconDefault;
				_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}
		
		
		//버튼 아이콘 액티브 툴잉
		for(int i=0; i<_heroSkillSlot.Length; ++i)
		{
			// Skill slots pair by index with both _skillCoolTime and _skillProperty, so the two
			// lists must line up. Extra slots are hidden.
			if(i < _hero._skillCoolTime.Count)
			{
				_heroSkillSlot[i].SetSkillSlot(_hero._skillCoolTime[i], _hero._skillProperty[i].SkillIcon);
				_heroSkillSlot[i].gameObject.SetActive(true);
			}
			else
			{
				_heroSkillSlot[i].gameObject.SetActive(false);
			}
		}
		
		if(null != _hero._accessorySkillProperty)
		{
			_heroAccSkillSlot.SetSkillSlot(_hero._accessorySkillCoolTime, _hero._accessorySkillProperty.SkillIcon);
			_heroAccSkillSlot.gameObject.SetActive(true);
		}
		else
		{
			_heroAccSkillSlot.gameObject.SetActive(false);
		}
		
		if(_hero._itemList.Count > 0)
		{
			// All three slots are cleared first, so any type the hero lacks shows empty. A later
			// item of the same type overwrites an earlier one, and other item types are ignored.
			_heroEquipWeaponSlot.SetEquipSlot(null);
			_heroEquipArmorSlot.SetEquipSlot(null);
			_heroEquipAccessorySlot.SetEquipSlot(null);			
			
			for(int i=0; i<_hero._itemList.Count; ++i)
			{
				switch(_hero._itemList[i].tableData.ItemType)
				{
				case ItemTypeEnum.kWeapon:
					_heroEquipWeaponSlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				case ItemTypeEnum.kArmor:
					_heroEquipArmorSlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				case ItemTypeEnum.kAccessory:
					_heroEquipAccessorySlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				default:
					break;
				}
			}
		}
		else
		{
			_heroEquipWeaponSlot.SetEquipSlot(null);
			_heroEquipArmorSlot.SetEquipSlot(null);
			_heroEquipAccessorySlot.SetEquipSlot(null);
		}

		if(null != _hero && null != _hero._itemEnchantList)
		{
			// Enchant levels are positional: index 0 is the weapon, 1 the armor and 2 the
			// accessory. A missing entry shows the default sprite.
			int ec = 0;
			if( ec < _hero._itemEnchantList.Count )
			{
				_heroEquipWeaponSlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[ec]);
			}
			else
			{
				_heroEquipWeaponSlot.SetEnchantSpriteByEnchant(0);
			}
			ec = 1;
			if( ec < _hero._itemEnchantList.Count )
			{
				_heroEquipArmorSlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[ec]);
			}
			else
			{
				_heroEquipArmorSlot.SetEnchantSpriteByEnchant(0);
			}
			ec = 2;
			if( ec < _hero._itemEnchantList.Count )
			{
				_heroEquipAccessorySlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[ec]);
			}
			else
			{
				_heroEquipAccessorySlot.SetEnchantSpriteByEnchant(0);
			}
		}
		
		if(null != _hero && null != _spriteTransLevelGuard)
		{
			// The guard sprite shows only when _transLevel is above zero.
			if(0 < (int)_hero._transLevel)
			{
				_spriteTransLevelGuard.gameObject.SetActive(true);
			}
			else
			{
				_spriteTransLevelGuard.gameObject.SetActive(false);
			}
		}
	}
	
	//죽었을 경우에는 딤드 처리
	void Update()
	{
		if(_isHeroDead == false && null != _hero)
		{
			// For example, 300 of 1200 HP sets the bar to 0.25.
			_hpSlider.value = (float)_hero._hp/ (float)_hero._maxHp;
			if(_hero.IsDead)
			{
				// Once this flag is set, polling stops. The bar keeps its last value and the card
				// stays dimmed until SetHeroSlot runs again.
				_isHeroDead = true;
				
				if(_sprite_block.gameObject.activeSelf == false)
				{
					_sprite_block.gameObject.SetActive(true);
				}
			}
		}
	}
}
