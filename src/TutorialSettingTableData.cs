/*
 * Holds one row of tutorial settings read from XML: temporary currency amounts, a quest monster
 * table code, and fixed hero IDs for the main team and the TB hero slots.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 튜토리얼 개편 마스터 데이터 테이블 파일
/// 튜토리얼 세팅 정보 
/// </summary>

public class TutorialSettingTableData : BaseProperty 
{
	//튜토리얼에서 고정으로 등장하는 캐릭터 셋팅 정보 제한
	private const int kMaxMainTeamHero = 3;
	/// <summary>
	/// These limits set the array sizes below. Raising one also needs a new numbered XML property,
	/// because only those properties write into the arrays.
	/// </summary>
	private const int kMaxTBHeroSlot = 4;

	//본 설정용 튜토리얼 임시 재화
	[XmlAttributeAttribute("Tu_AttributeStone_Count")]
	public int Tu_AttributeStone_Count;
	[XmlAttributeAttribute("Tu_MetalFragment_Count")]
	public int Tu_MetalFragment_Count;
	[XmlAttributeAttribute("Tu_Ore_Count")]
	public int Tu_Ore_Count;
	[XmlAttributeAttribute("Tu_Leather_Count")]
	public int Tu_Leather_Count;
	[XmlAttributeAttribute("Tu_MysticalWater_Count")]
	public int Tu_MysticalWater_Count;
	[XmlAttributeAttribute("Tu_Gold_Count")]
	public int Tu_Gold_Count;

	//퀘스트 관련
	[XmlAttributeAttribute("QuestMonstTableCode")]
	public int QuestMonstTableCode;


	//튜토리얼 모드용 임시 셋팅
	public int[] MainTeamHero = new int[kMaxMainTeamHero];
	/// <summary>
	/// Both arrays are created at construction, so the MainTeamHero_n and TB_HeroSlot_n setters can
	/// write into them during deserialization. Attribute number n lands at index n-1; for example,
	/// TB_HeroSlot_4 fills TBHeroSlot[3].
	/// </summary>
	public int[] TBHeroSlot = new int[kMaxTBHeroSlot];
	[XmlAttributeAttribute("MainTeamHero_1")]
	public int MainTeamHero_1 { get { return MainTeamHero[0]; } set { MainTeamHero[0] = value; } }
	[XmlAttributeAttribute("MainTeamHero_2")]
	public int MainTeamHero_2 { get { return MainTeamHero[1]; } set { MainTeamHero[1] = value; } }
	[XmlAttributeAttribute("MainTeamHero_3")]
	public int MainTeamHero_3 { get { return MainTeamHero[2]; } set { MainTeamHero[2] = value; } }

	[XmlAttributeAttribute("TB_HeroSlot_1")]
	public int TB_HeroSlot_1 { get { return TBHeroSlot[0]; } set { TBHeroSlot[0] = value; } }
	[XmlAttributeAttribute("TB_HeroSlot_2")]
	public int TB_HeroSlot_2 { get { return TBHeroSlot[1]; } set { TBHeroSlot[1] = value; } }
	[XmlAttributeAttribute("TB_HeroSlot_3")]
	public int TB_HeroSlot_3 { get { return TBHeroSlot[2]; } set { TBHeroSlot[2] = value; } }
	[XmlAttributeAttribute("TB_HeroSlot_4")]
	public int TB_HeroSlot_4 { get { return TBHeroSlot[3]; } set { TBHeroSlot[3] = value; } }	
}
