using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 스킬 정보에 대한 데이터 테이블
/// </summary>
public class SkillInfoTableData : BaseProperty
{
    // --------------------------------------------
    // 스킬 기본 정보
    // --------------------------------------------
    #region 스킬 기본 정보
    /// <summary>
    /// 스킬 아이콘 이미지 이름
    /// </summary>
    [XmlAttribute("SkillIcon")]
    public string SkillIcon;

    /// <summary>
    /// 스킬그룹
    /// </summary>
    [XmlAttribute("SkillGroup")]
    public int SkillGroup;

    /// <summary>
    /// 스킬 레벨
    /// </summary>
    [XmlAttribute("SkillLevel")]
    public int SkillLevel;

    /// <summary>
    /// 스킬 최대 레벨
    /// </summary>
    [XmlAttribute("SkillMaxLevel")]
    public int SkillMaxLevel;

    /// <summary>
    /// 스킬 사용 후 플레이될 애니메이션 번호
    /// </summary>
    [XmlAttribute("AnimationNumber")]
    public int AnimationNumber;

    /// <summary>
    /// 스킬 타입
    /// 0 = 기본 공격
    /// 1 = 룰렛 스킬
    /// 2 = 액티브 2~5 스킬
    /// 3 = 버프 스킬
    /// 4 = 패시브 스킬
    /// 5 = 팀 스킬
    /// </summary>
    [XmlIgnore]
    private int _skillType;

    /// <summary>
    /// 스킬 타입
    /// </summary>
    [XmlAttribute("SkillType")]
    public int SkillType
    {
        get { return _skillType; }
        set
        {
            _skillType = value;
            // The enum copy is refreshed only through this setter, so code that assigns
            // SkillInfoTypeEnum directly can leave it out of step with SkillType.
            SkillInfoTypeEnum = (SkillInfoType)_skillType;
        }
    }

    // 한종류의 스킬만 가질 수 있는 스킬 그룹 종류.
    public SkillInfoType SkillInfoTypeEnum;

    /// <summary>
    /// 스킬 사용하는 타겟
    /// 1 = 필드
    /// 2 = 타겟에게
    /// </summary>
    [XmlIgnore]
    private int _useTarget;

    /// <summary>
    /// 스킬 사용하는 타겟
    /// </summary>
    [XmlAttribute("UseTarget")]
    public int UseTarget
    {
        get { return _useTarget; }
        set
        {
            _useTarget = value;
            // As with SkillType, UseTargetEnum mirrors the raw value only when it arrives through
            // this setter.
            UseTargetEnum = (SkillUseTarget)_useTarget;
        }
    }

    public SkillUseTarget UseTargetEnum;

    /// <summary>
    /// 스킬 범위 (정수)
    /// </summary>
    [XmlIgnore]
    private float fRange;
    /// <summary>
    /// 스킬 범위
    /// </summary>
    [XmlAttribute("UseDistance")]
    public float UseDistance
    {
        get { return fRange; }
        set
        {
            // The table stores distances in hundredths, so a value of 350 reads back as 3.5;
            // reading and writing back the same value divides it again.
            fRange = value / 100.0f;
        }
    }

    /// <summary>
    /// 적극적으로 타겟에게 이동할지 유무
    /// </summary>
    [XmlIgnore]
    public bool AutoMoveCheck
    {
        // The flag is inverted: an AutoMove of 0 gives true, and any other value gives false.
        get { return AutoMove.Equals(0) ? true : false; }
    }

	/// <summary>
	/// 시전 스킬이 거리에서 벗어났을때 대쉬 이동을 쓰는지
	/// </summary>
	[XmlAttribute("AutoMove")]
	public int AutoMove;

    /// <summary>
    /// 대쉬 이용 유무
    /// </summary>
    [XmlIgnore]
    public bool UseDashCheck
    {
        get { return UseDash.Equals(1) ? true : false; }
    }
    
    /// <summary>
    /// 대쉬 이용 정보
    /// 0 = 사용 안함
    /// 1 = 사용
    /// </summary>
    [XmlAttribute("UseDash")]
	public int UseDash;

	/// <summary>
	/// 대쉬 이용 시 최대 사용 거리 (정수)
	/// </summary>
	[XmlIgnore]
	private float fMovingMaxDis;
	/// <summary>
	/// 대쉬 이용 시 최대 사용 거리 (정수)
	/// </summary>
	[XmlAttribute("MovingMaxDistance")]
	public float MovingMaxDistance
	{
		get { return fMovingMaxDis; }
		// Stored in hundredths like UseDistance, so 1200 becomes 12.
		set { fMovingMaxDis = value / 100.0f; }
	}

    /// <summary>
    /// 대쉬 이용 시 속도 (정수)
    /// </summary>
    [XmlIgnore]
    private float fMovingSpeed;
    /// <summary>
    /// 대쉬 이용 시 속도
    /// </summary>
    [XmlAttribute("MovingSpeed")]
    public float MovingSpeed
    {
        get { return fMovingSpeed; }
        // The divide-by-100 scaling applies, so 500 becomes 5.
        set { fMovingSpeed = value / 100.0f; }
    }

    /// <summary>
    /// 스킬의 공격 속도
    /// </summary>
    [XmlAttribute("AttackSpeed")]
	public int AttackSpeed;

	/// <summary>
	/// 스킬이 이동을 시작하는 타입 (이동 시킬 수도 있으니..)
	/// 사용안하더라도 보존해두라는 말을 들었음.
	/// </summary>
	[XmlAttribute("MovingStartType")]
	public SkillMovingType MovingStartType;

	/// <summary>
	/// 스킬이 이동을 멈추는 타입 (이동 시킬 수도 있으니..)
	/// 사용안하더라도 보존해두라는 말을 들었음.
	/// </summary>
	[XmlAttribute("MovingEndType")]
	public SkillMovingType MovingEndType;

    /// 스킬이 발동되는 범위 타입
    /// 0 = 원형범위 (반지름)
    /// 1 = 직사각형 범위 (폭, 길이)
    /// 2 = 원뿔 범위 (각도, 길이)
    /// 3 = 원거리 범위 (1,2,3 = 사거리, 4 = 거리)
    /// 5 = 아군 대상 1
    [XmlAttribute("ShapeType")]
	public SkillShapeType ShapeType;

    /// <summary>
    /// 원형 범위 사용시 반지름 (정수)
    /// </summary>
    [XmlIgnore]
    private float fRadius;
    /// <summary>
    /// 원형 범위 사용시 반지름
    /// </summary>
    [XmlAttribute("Radius")]
    public float Radius
    {
        get { return fRadius; }
        // Stored in hundredths, so 150 becomes a radius of 1.5.
        set { fRadius = value / 100.0f; }
    }

    /// <summary>
    /// 원뿔 범위 사용시 각도
    /// </summary>
    [XmlAttribute("Degree")]
	public int Degree;

    /// <summary>
    /// 직사각형 범위 사용시 폭 (정수)
    /// </summary>
    [XmlIgnore]
    private float fWidth;
    /// <summary>
    /// 직사각형 범위 사용시 폭
    /// </summary>
    [XmlAttribute("Width")]
    public float Width
    {
        get { return fWidth; }
        // Stored in hundredths like the other shape sizes.
        set { fWidth = value / 100.0f; }
    }

    /// <summary>
    /// 직사각형 범위 사용시 길이 (정수)
    /// </summary>
    [XmlIgnore]
    private float fLength;
    /// <summary>
    /// 직사각형 범위 사용시 길이
    /// </summary>
    [XmlAttribute("Length")]
    public float Length
    {
        get { return fLength; }
        // Stored in hundredths like the other shape sizes.
        set { fLength = value / 100.0f; }
    }

    /// <summary>
    /// 미사일의 사거리 (정수)
    /// </summary>
    [XmlIgnore]
    private float fMissileDistance;
    /// <summary>
    /// 미사일의 사거리
    /// </summary>
    [XmlAttribute("ProjectileDistance")]
    public float ProjectileDistance
    {
        get { return fMissileDistance; }
        // Stored in hundredths, so 800 becomes 8.
        set { fMissileDistance = value / 100.0f; }
    }

    /// <summary>
    /// 미사일 이동 속도 (정수)
    /// </summary>
    [XmlIgnore]
    private float fMissileSpeed;
    /// <summary>
    /// 미사일 이동 속도
    /// </summary>
    [XmlAttribute("ProjectileSpeed")]
    public float ProjectileSpeed
    {
        get { return fMissileSpeed; }
        // Stored in hundredths like the other movement values.
        set { fMissileSpeed = value / 100.0f; }
    }

    /// <summary>
    /// 스킬의 효과를 적용하는 타겟 타입
    /// 0 = 적들에게만 적용
    /// 1 = 대상자에게만 적용
    /// 2 = 아군 something..
    /// </summary>
    [XmlAttribute("ApplyTarget")]
    public SkillApplyTarget ApplyTarget;

    /// <summary>
    /// 스킬이 적용되는 타겟 제한 개수 (관통 유무 결정)
    /// </summary>
    [XmlAttribute("ApplyTargetCount")]
    public int ApplyTargetCount;
    #endregion

    // --------------------------------------------
    // 스킬 데미지 정보
    // --------------------------------------------
    #region 스킬 데미지 정보

    /// <summary>
    /// 데미지 종류를 사용하는가 아닌가
    /// 0 = 데미지 사용함
    /// 1 = 데미지 사용안함
    /// </summary>
    [XmlAttribute("UseDamage")]
    public int UseDamage;

    /// <summary>
    /// 데미지 사용 유무
    /// </summary>
    [XmlIgnore]
    public bool UseDamageCheck
    {
        // UseDamage 0 means damage is on, matching the legend above.
        get { return UseDamage.Equals(0) ? true : false; }
    }

    /// <summary>
    /// 데미지가 발생하는 타격 횟수 리스트
    /// </summary>
    [XmlAttribute("Damage_HappenNO")]
    public string Damage_HappenNO
    {
        get { return _damage_HappenNo; }
        set
        {
            _damage_HappenNo = value;
            // Every comma-separated token must be an integer, because int.Parse throws on an empty
            // attribute or a stray space-only entry. For example, "1,3" gives the list [1, 3].
            string[] noList = _damage_HappenNo.Split(',');
            if (noList != null && noList.Length > 0)
            {
                Damage_HappenList = new List<int>();
                for (int i = 0; i < noList.Length; i++)
                {
                    Damage_HappenList.Add(int.Parse(noList[i]));
                }
            }
        }
    }
    private string _damage_HappenNo;

    /// <summary>
    /// 받아온 Damage_HappenNO 데이터 리스트
    /// </summary>
    public List<int> Damage_HappenList;

    // AttackInfo에서 사용하는 데이터
    [XmlAttribute("DamageRate")]
    public int DamageRate;

    /// <summary>
    /// 데미지 발생 타격수 체크 함수
    /// </summary>
    public bool DamageHappenCheck(int num)
    {
        // With no parsed list, no hit ever deals damage.
        if (Damage_HappenList == null || Damage_HappenList.Count < 1)
            return false;

        // When the first entry is 0, every hit counts. Otherwise only positive entries equal to
        // num match, so "0" matches any hit and "2,4" matches only hits 2 and 4.
        return Damage_HappenList[0].Equals(0) ? true : Damage_HappenList.Exists((val) => val > 0 && val.Equals(num));
    }
    #endregion

    // --------------------------------------------
    // 스킬 옵션 정보
    // --------------------------------------------
    #region 스킬 옵션 정보
    /// <summary>
    /// 스킬 추가 효과 종류의 수
    /// </summary>
    [XmlAttribute("UseOptionCount")]
    public int UseOptionCount;

    /// <summary>
    /// 스킬 옵션을 적용시키는 확률
    /// </summary>
    [XmlIgnore]
    private float option_rate;
    /// <summary>
    /// 스킬 옵션을 적용시키는 확률
    /// </summary>
    [XmlAttribute("Option_Rate")]
    public float Option_Rate
    {
        get { return option_rate; }
        // Stored in hundredths, so 2500 becomes 25 rather than 0.25.
        set { option_rate = value / 100.0f; }
    }

    /// <summary>
    /// 적용되는 옵션들 리스트
    /// </summary>
    [XmlIgnore]
    public SkillOptionType[] OptionList = new SkillOptionType[3];

    /// <summary>
    /// 옵션1
    /// </summary>
    [XmlAttribute("Option1_Type")]
    public OptionTypeEnum Option1_Type
    {
        get { return OptionList[0].option_Type; }
        set
        {
            // The serializer sets attributes in document order, so the Type attribute must come
            // before Kind, Note, HappenNo and Icon for the same option, or those setters
            // dereference a null slot.
            if (OptionList[0] == null)
            {
                OptionList[0] = new SkillOptionType();
            }
            OptionList[0].option_Type = value;
        }
    }

    /// <summary>
    /// 요건 고정 or 확률 or 연속 지연
    /// </summary>
    [XmlAttribute("Option1_Kind")]
    public SkillOptionKind Option1_Kind
    {
        get { return OptionList[0].option_Kind; }
        set { OptionList[0].option_Kind = value; }
    }

    /// <summary>
    /// (Option1) OptionType에 따른 메모 값목록
    /// </summary>
    [XmlAttribute("Option1_Note")]
    public string Option1_Note
    {
        get { return OptionList[0].option_Note; }
        set { OptionList[0].option_Note = value; }
    }

    /// <summary>
    /// (Option1) 옵션 적용시킬 타격횟수 목록
    /// </summary>
    [XmlIgnore]
    private string _option1_HappenNo;
    [XmlAttribute("Option1_HappenNo")]
    public string Option1_HappenNo
    {
        get { return _option1_HappenNo; }
        set
        {
            _option1_HappenNo = value;
            // The parsing rules match Damage_HappenNO: all tokens must be integers. The parsed
            // list is shared by reference with the option slot.
            string[] noList = _option1_HappenNo.Split(',');
            if (noList != null && noList.Length > 0)
            {
                Option1_HappenList = new List<int>();
                for (int i = 0; i < noList.Length; i++)
                {
                    Option1_HappenList.Add(int.Parse(noList[i]));
                }
                
                // Slot 0 must already exist, which means Option1_Type was read before this
                // attribute.
                OptionList[0].option_HappenNo = Option1_HappenList;
            }
        }
    }

    /// <summary>
    /// 받아온 Option1_HappenNo 데이터 리스트
    /// </summary>
    public List<int> Option1_HappenList;

    /// <summary>
    /// (Option1) 추가목록 아이콘 (없을 수도 있음)
    /// </summary>
    [XmlAttribute("Option1_Icon")]
    public string Option1_Icon
    {
        get { return OptionList[0].option_Icon; }
        set { OptionList[0].option_Icon = value; }
    }

    /// <summary>
    /// 옵션2
    /// </summary>
    [XmlAttribute("Option2_Type")]
    public OptionTypeEnum Option2_Type
    {
        get { return OptionList[1].option_Type; }
        set
        {
            if (OptionList[1] == null)
            {
                OptionList[1] = new SkillOptionType();
            }
            OptionList[1].option_Type = value;
        }
    }

    /// <summary>
    /// 요건 고정 or 확률 or 연속 지연
    /// </summary>
    [XmlAttribute("Option2_Kind")]
    public SkillOptionKind Option2_Kind
    {
        get { return OptionList[1].option_Kind; }
        set { OptionList[1].option_Kind = value; }
    }

    /// <summary>
    /// (Option2) OptionType에 따른 메모 값목록
    /// </summary>
    [XmlAttribute("Option2_Note")]
    public string Option2_Note
    {
        get { return OptionList[1].option_Note; }
        set { OptionList[1].option_Note = value; }
    }

    /// <summary>
    /// (Option2) 옵션 적용시킬 타격횟수 목록
    /// </summary>
    [XmlIgnore]
    private string _option2_HappenNo;
    [XmlAttribute("Option2_HappenNo")]
    public string Option2_HappenNo
    {
        get { return _option2_HappenNo; }
        set
        {
            _option2_HappenNo = value;
            string[] noList = _option2_HappenNo.Split(',');
            if (noList != null && noList.Length > 0)
            {
                Option2_HappenList = new List<int>();
                for (int i = 0; i < noList.Length; i++)
                {
                    Option2_HappenList.Add(int.Parse(noList[i]));
                }
                // Slot 1 must already exist, which means Option2_Type was read before this
                // attribute.
                OptionList[1].option_HappenNo = Option2_HappenList;
            }
        }
    }
    /// <summary>
    /// 받아온 Option2_HappenNo 데이터 리스트
    /// </summary>
    public List<int> Option2_HappenList;

    /// <summary>
    /// (Option2) 추가목록 아이콘 (없을 수도 있음)
    /// </summary>
    [XmlAttribute("Option2_Icon")]
    public string Option2_Icon
    {
        get { return OptionList[1].option_Icon; }
        set { OptionList[1].option_Icon = value; }
    }

    /// <summary>
    /// 옵션3
    /// </summary>
    [XmlAttribute("Option3_Type")]
    public OptionTypeEnum Option3_Type
    {
        get { return OptionList[2].option_Type; }
        set
        {
            if (OptionList[2] == null)
            {
                OptionList[2] = new SkillOptionType();
            }
            OptionList[2].option_Type = value;
        }
    }

    /// <summary>
    /// 요건 고정 or 확률 or 연속 지연
    /// </summary>
    [XmlAttribute("Option3_Kind")]
    public SkillOptionKind Option3_Kind
    {
        get { return OptionList[2].option_Kind; }
        set { OptionList[2].option_Kind = value; }
    }

    /// <summary>
    /// (Option3) OptionType에 따른 메모 값목록
    /// </summary>
    [XmlAttribute("Option3_Note")]
    public string Option3_Note
    {
        get { return OptionList[2].option_Note; }
        set { OptionList[2].option_Note = value; }
    }

    /// <summary>
    /// (Option3) 옵션 적용시킬 타격횟수 목록
    /// </summary>
    [XmlIgnore]
    private string _option3_HappenNo;
    [XmlAttribute("Option3_HappenNo")]
    public string Option3_HappenNo
    {
        get { return _option3_HappenNo; }
        set
        {
            _option3_HappenNo = value;
            string[] noList = _option3_HappenNo.Split(',');
            if (noList != null && noList.Length > 0)
            {
                Option3_HappenList = new List<int>();
                for (int i = 0; i < noList.Length; i++)
                {
                    Option3_HappenList.Add(int.Parse(noList[i]));
                }
                // Slot 2 must already exist, which means Option3_Type was read before this
                // attribute.
                OptionList[2].option_HappenNo = Option3_HappenList;
            }
        }
    }
    /// <summary>
    /// 받아온 Option3_HappenNo 데이터 리스트
    /// </summary>
    public List<int> Option3_HappenList;

    /// <summary>
    /// (Option3) 추가목록 아이콘 (없을 수도 있음)
    /// </summary>
    [XmlAttribute("Option3_Icon")]
    public string Option3_Icon
    {
        get { return OptionList[2].option_Icon; }
        set { OptionList[2].option_Icon = value; }
    }

    /// <summary>
    /// optionNum is a 0-based slot index. A hit matches when a positive entry equals hitNum, or
    /// when the first entry is 0, meaning every hit matches. Indexes outside 0 to 2 return false.
    /// </summary>
    public bool OptionHappenCheck(int optionNum, int hitNum)
    {
        switch (optionNum)
        {
            case 0:
                return (Option1_HappenList != null && Option1_HappenList.Count > 0 &&
                    (Option1_HappenList.Exists((val) => val > 0 && val.Equals(hitNum))
                     || Option1_HappenList[0] == 0));
            case 1:
                return (Option2_HappenList != null && Option2_HappenList.Count > 0 &&
                    Option2_HappenList.Exists((val) => val > 0 && val.Equals(hitNum) || Option2_HappenList[0] == 0));
            case 2:
                return (Option3_HappenList != null && Option3_HappenList.Count > 0 &&
                    Option3_HappenList.Exists((val) => val > 0 && val.Equals(hitNum) || Option3_HappenList[0] == 0));
            default:
                return false;
        }
    }
    #endregion

    // --------------------------------------------
    // 영웅 및 몹 스킬 사용 정보
    // --------------------------------------------
    #region 영웅 및 몹 스킬 사용 정보

    /// <summary>
    /// 영웅 사용타입 -> 소환되었을 때 바로 사용할지 머를 기다렷다 사용할지
    /// </summary>
    [XmlAttribute("BeginSkillType")]
    public HeroBeginSkillTypeEnum BeginSkillType;
    
    /// <summary>
    /// 몹 사용타입 -> 소환되었을 때 바로 사용할지 머를 기다렷다 사용할지
    /// </summary>
    [XmlAttribute("BeginSkillNo")]
    public int BeginSkillNo;

    [XmlAttribute("BeginSkillNote")]
    public int BeginSkillNote;

    /// <summary>
    /// 몹 사용타입 -> 소환되었을 때 바로 사용할지 머를 기다렷다 사용할지
    /// </summary>
    [XmlAttribute("MobBeginSkillType")]
    public MobBeginSkillTypeEnum MobBeginSkillType;
    
    /// <summary>
    /// 대기후 사용 변수
    /// </summary>
    [XmlAttribute("MobBeginSkillNo")]
    public int MobBeginSkillNo;

    /// <summary>
    /// Note 공용
    /// </summary>
    [XmlAttribute("MobBeginSkillNote")]
    public int MobBeginSkillNote;

    /// <summary>
    /// 쿨타임
    /// </summary>
    [XmlAttribute("CoolTime")]
    public int CoolTime;

    /// <summary>
    /// 스킬을 강제 캔슬 시킬 수 있는 유무 결정 (냉기 마법에 사용)
    /// </summary>
    [XmlAttribute("UseHitAni")]
    public int UseHitAni;
    [XmlIgnore]
    public bool UseHitAniCheck
    {
        get { return UseHitAni.Equals(0) ? true : false; }
    }

    /// <summary>
    /// 스킬 강화 옵션
    /// </summary>
    [XmlAttribute("SkillSubOption")]
    public int SkillSubOption;

    /// <summary>
    /// NodeId = NextId
    /// NextId가 웨이브 Skill.Enhance일 경우 NodeId 사용 스킬 Table ID 해당
    /// NextId가 StartSkillEnhance일 경우 Skill.Enhance 사용하여 몇개 사용해야하는지 결정
    /// </summary>
    [XmlAttribute("NextID")]
    public int NextID;

    /// <summary>
    /// 스킬 강화 설명
    /// </summary>
    [XmlAttribute("SkillDescription")]
    public string SkillDescription;

    [XmlAttribute("SkillEnchatToolTip")]
    public string SkillEnchatToolTip;

    [XmlIgnore]
    private string _applyEffectCode;
    public string[] ApplyEffectCodeList;
    [XmlAttribute("ApplyEffectCode")]
    public string ApplyEffectCode
    {
        get { return _applyEffectCode; }
        set
        {
            _applyEffectCode = value;
            // Code i goes to option slot i. Extra codes beyond three are kept in
            // ApplyEffectCodeList but not assigned, and a null slot at any index that is assigned
            // throws.
            ApplyEffectCodeList = _applyEffectCode.Split(',');
            for (int i = 0; i < ApplyEffectCodeList.Length; i++)
            {
                if (OptionList != null && OptionList.Length > i)
                {
                    OptionList[i].ApplyEffectCode = ApplyEffectCodeList[i];
                }
            }
        }
    }

    /// <summary>
    /// 날아가는 이펙트 코드
    /// </summary>
    [XmlAttribute("MissileEffectCode")]
    public string MissileEffectCode;
    /// <summary>
    /// 상태이상 이펙트 코드
    /// </summary>
    [XmlIgnore]
    private string _buffEffectCode;
    public EffectID[] BuffEffectCodeList;
    [XmlAttribute("BuffEffectCode")]
    public string BuffEffectCode
    {
        get { return _buffEffectCode; }
        set
        {
            _buffEffectCode = value;
            // Each token must name an EffectID member or be its number, because Enum.Parse throws
            // otherwise. Token i goes to option slot i.
            var subData = _buffEffectCode.Split(',');
            for (int i = 0; i < subData.Length; i++)
            {
                if (OptionList != null && OptionList.Length > i)
                {
                    OptionList[i].BuffEffectCode = (EffectID)Enum.Parse(typeof(EffectID), subData[i]);
                }
            }
        }
    }

    /// <summary>
    /// 명중 이펙트
    /// </summary>
    [XmlAttribute("HitEffectID")]
    public EffectID HitEffectID;

    [XmlIgnore]
    private string _stateEffectID;
    [XmlAttribute("StateEffectID")]
    public string StateEffectID
    {
        get { return _stateEffectID; }
        set
        {
            _stateEffectID = value;
            // The same per-slot mapping and Enum.Parse rules as BuffEffectCode apply here.
            string[] subData = _stateEffectID.Split(',');
            for (int i = 0; i < subData.Length; i++)
            {
                if (OptionList != null && OptionList.Length > i)
                {
                    OptionList[i].StateEffectID = (EffectID)Enum.Parse(typeof(EffectID), subData[i]);
                }
            }
        }
    }

    /// <summary>
    /// OptionList를 돌면서 옵션 타입이 일치하는 지 찾음, 없으면 0
    /// </summary>
    public int GetOptionPointWithType(OptionTypeEnum optionType, int HitCount)
    {
        // Only the first UseOptionCount slots are read, so that count must not exceed the three
        // slots or the number of slots actually created.
        int result = 0;
        if (UseOptionCount > 0)
        {
            for (int i = 0; i < UseOptionCount; i++)
            {
                // 옵션 타입이 일치하고
                // 시전 대상이 현재 타격횟수에서 발동이 유무 체크
                // 요건이 고정 옵션인지 체크 (이것은 버프 형태의 옵션)
                if (OptionList[i].option_Type == optionType
                    && OptionHappenCheck(i, HitCount)
                    && OptionList[i].option_Kind == SkillOptionKind.kNone)
                {
                    // The first note value is the option's point. For example, two matching kNone
                    // options with notes "10" and "5" sum to 15.
                    result += OptionList[i].optionNoteList[0];
                }
            }
        }

        return result;
    }
    /// <summary>
    /// OptionType과 일치하는지 살펴 볼 때 사용한다.
    /// </summary>
    /// <param name="optionType"></param>
    /// <returns></returns>
    public bool CheckOptionType(OptionTypeEnum optionType)
    {
        if (UseOptionCount > 0)
        {
            for (int i = 0; i < UseOptionCount; i++)
            {
                // Only the first UseOptionCount slots are searched; hit counts and kind are
                // ignored here.
                if (OptionList[i].option_Type == optionType)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// OptionList를 확인하여 옵션이 종류 설정에 따라 해당하는 지 확인한다.
    /// </summary>
    /// <param name="optionKind"></param>
    /// <returns></returns>
    public bool CheckOptionKind(SkillOptionKind optionKind)
    {
        if (UseOptionCount > 0)
        {
            for (int i = 0; i < UseOptionCount; i++)
            {
                // Like CheckOptionType, this looks only at the first UseOptionCount slots.
                if (OptionList[i].option_Kind == optionKind)
                {
                    return true;
                }
            }
        }
        return false;
    }


    #endregion
    public SkillInfoTableData()
    {         
    }
}

/// <summary>
/// 스킬 정보 옵션 구조체
/// </summary>
public class SkillOptionType
{
    /// <summary>
    /// 효과 종류
    /// 0 = 지속 공격력 추가
    /// 1 = 속도감소 효과
    /// 2 = 폭발 효과
    /// </summary>
    public OptionTypeEnum option_Type;

    /// <summary>
    /// 요건 고정 or 확률 or 연속 지연
    /// </summary>
    public SkillOptionKind option_Kind;

    /// <summary>
    /// OptionType에 따른 메모 값목록 (확률이나 추가 공격력인 경우)
    /// </summary>
    private string _option_Note;
    public string option_Note
    {
        get { return _option_Note; }
        set
        {
            _option_Note = value;
            // Each token becomes one integer, so "30,2" gives [30, 2]. A non-numeric token throws
            // from int.Parse.
            var subData = _option_Note.Split(',');
            if(subData != null)
            {
                optionNoteList = new List<int>();
                for (int i = 0; i < subData.Length; i++)
                {
                    optionNoteList.Add(int.Parse(subData[i]));
                }
            }
        }
    }

    /// <summary>
    /// 옵션 적용시킬 타격횟수 목록
    /// </summary>
    public List<int> option_HappenNo;
    
    /// <summary>
    /// 추가목록 아이콘 (없을 수도 있음)
    /// </summary>
    public string option_Icon;

    /// <summary>
    /// 식별된 option_Note 리스트
    /// </summary>
    public List<int> optionNoteList;
    /// <summary>
    /// 폭발 이펙트 코드 (폭발할 경우... 이펙트 코드 적용 알아야 함)
    /// </summary>
    public string ApplyEffectCode;
    /// <summary>
    /// 프리펩 이펙트 코드
    /// </summary>
    public EffectID BuffEffectCode = EffectID.kNone;
    /// <summary>
    /// 상태이상 이펙트 코드
    /// </summary>
    public EffectID StateEffectID = EffectID.kNone;
}

/// <summary>
/// 이벤트 링크 Table
/// </summary>
[XmlRoot("EventLinkTable")]
public class EventLinkTable : Table<EventLinkTableData>
{
    [XmlArray("EventLinks"), XmlArrayItem("EventLink")]
    public EventLinkTableData[] EventLinkList { get { return DataList; } set { DataList = value; } }
}

public class EventLinkTableData : BaseProperty
{
    /// <summary>
    /// Icon_Image
    /// </summary>
    [XmlAttribute("Event_Icon")]
    public string Event_Icon;
    /// <summary>
    /// Table Type
    /// </summary>
    [XmlAttribute("Event_Type")]
    public int Event_Type;
    /// <summary>
    /// ID
    /// </summary>
    [XmlAttribute("Event_ID")]
    public int Event_ID;
    /// <summary>
    /// On/Off
    /// </summary>
    [XmlAttribute("Event_OnOFF")]
    public int Event_OnOFF;
    /// <summary>
    /// Tooltip
    /// </summary>
    [XmlAttribute("Event_Tooltip")]
    public int Event_Tooltip;
}
[XmlRoot("ChallengeModeTable")]
public class ChallengeModeTable : Table<ChallengeModeData>
{
    [XmlArray("ChallengeModes"), XmlArrayItem("ChallengeMode")]
    public ChallengeModeData[] EventLinkList { get { return DataList; } set { DataList = value; } }
}

public class ChallengeModeData : BaseProperty
{
    /// <summary>
    /// Scene Name
    /// </summary>
    [XmlAttribute("SceneName")]
    public string SceneName;
    /// <summary>
    /// Activity_Count
    /// </summary>
    [XmlAttribute("Activity_Count")]
    public int Activity_Count;
    /// <summary>
    /// Retry_IconID
    /// </summary>
    [XmlAttribute("Retry_IconID")]
    public int Retry_IconID;
    /// <summary>
    /// Retry_Count
    /// </summary>
    [XmlAttribute("Retry_Count")]
    public int Retry_Count;
    /// <summary>
    /// ClearTime
    /// </summary>
    [XmlAttribute("ClearTime")]
    public int ClearTime;
    [XmlAttribute("QuestMonsterTableCode")]
    public int QuestMonsterTableCode;
    /// <summary>
    /// BossMob_ID
    /// </summary>
    [XmlAttribute("BossMob_ID")]
    public int BossMob_ID;
    /// <summary>
    /// Mob_ID
    /// </summary>
    [XmlAttribute("Mob_ID")]
    public string Mob_ID;
    [XmlIgnore]
    private int[] _mob_list;
    /// <summary>
    /// The setter ignores its value and rebuilds the list from Mob_ID, so Mob_ID must be set first.
    /// Tokens that fail to parse are left as 0.
    /// </summary>
    public int[] MobList
    {
        get { return _mob_list; }
        set
        {
            string[] subdata = Mob_ID.Split(',');
            if(subdata != null)
            {
                _mob_list = new int[subdata.Length];
                for (int i = 0; i < subdata.Length; i++)
                {
                    // A failed parse writes 0 into that entry instead of throwing.
                    int.TryParse(subdata[i], out _mob_list[i]);
                }
            }
        }
    }
    /// <summary>
    /// Enemy_AttributeID
    /// </summary>
    [XmlAttribute("Enemy_AttributeID")]
    public int Enemy_AttributeID;
    /// <summary>
    /// Recommend_AttributeID
    /// </summary>
    [XmlAttribute("Recommend_AttributeID")]
    public int Recommend_AttributeID;
    /// <summary>
    /// Reward1_Item
    /// </summary>
    [XmlAttribute("Reward1_Item")]
    public int Reward1_Item;
    /// <summary>
    /// Reward1_Count
    /// </summary>
    [XmlAttribute("Reward1_Count")]
    public int Reward1_Count;
    /// <summary>
    /// Reward2_Item
    /// </summary>
    [XmlAttribute("Reward2_Item")]
    public int Reward2_Item;
    /// <summary>
    /// Reward2_Count
    /// </summary>
    [XmlAttribute("Reward2_Count")]
    public int Reward2_Count;
    /// <summary>
    /// Reward3_Item
    /// </summary>
    [XmlAttribute("Reward3_Item")]
    public int Reward3_Item;
    /// <summary>
    /// Reward3_Count
    /// </summary>
    [XmlAttribute("Reward3_Count")]
    public int Reward3_Count;
    /// <summary>
    /// Next_ID
    /// </summary>
    [XmlAttribute("Next_ID")]
    public int Next_ID;
    /// <summary>
    /// BGM
    /// </summary>
    [XmlAttribute("BGM")]
    public string BGM;

    /// <summary>
    /// 보스출연 대사
    /// </summary>
    [XmlAttribute("BossAppearDialogue")]
    public string BossAppearDialogue;
}
/// <summary>
/// DungeonMode Under Table
/// </summary>
[XmlRoot("DungeonModeTable")]
public class DungeonModeTable : Table<DungeonModeTableData>
{
    [XmlArray("DungeonModes"), XmlArrayItem("DungeonMode")]
    public DungeonModeTableData[] DungeonModeData { get { return DataList; } set { DataList = value; } }
}

public class DungeonModeTableData : BaseProperty
{
    /// <summary>
    /// Tab_Type
    /// </summary>
    [XmlAttribute("Tab_Type")]
    public int Tab_Type;
    /// <summary>
    /// Scene_NameGroup
    /// </summary>
    [XmlAttribute("SceneName")]
    public string SceneName;
    /// <summary>
    /// PlayTime
    /// </summary>
    [XmlAttribute("Play_Time")]
    public int Play_Time;
    /// <summary>
    /// QuestMonsterTableCode
    /// </summary>
    [XmlAttribute("QuestMonsterTableCode")]
    public int QuestMonsterTableCode;
    /// <summary>
    /// BossMob_ID
    /// </summary>
    [XmlAttribute("BossMob_ID")]
    public int BossMob_ID;
    /// <summary>
    /// Mob_ID
    /// </summary>
    [XmlAttribute("Mob_ID")]
    public int Mob_ID;
    /// <summary>
    /// Enemy_AttributeID
    /// </summary>
    [XmlAttribute("Enemy_AttributeID")]
    public int Enemy_AttributeID;
    /// <summary>
    /// Recommend_AttributeID
    /// </summary>
    [XmlAttribute("Recommend_AttributeID")]
    public int Recommend_AttributeID;
    /// <summary>
    /// Image_Name
    /// </summary>
    [XmlAttribute("Image_Name")]
    public string Image_Name;
    /// <summary>
    /// BGM
    /// </summary>
    [XmlAttribute("BGM")]
    public string BGM;

    /// <summary>
    /// 보스출연 대사
    /// </summary>
    [XmlAttribute("BossAppearDialogue")]
    public string BossAppearDialogue;

    /// <summary>
    /// Next_ID
    /// </summary>
    [XmlAttribute("Next_ID")]
    public int Next_ID;
    /// <summary>
    /// Group_ID
    /// </summary>
    [XmlAttribute("Group_ID")]
    public int Group_ID;
    /// <summary>
    /// Season_Type
    /// </summary>
    [XmlAttribute("Season_Type")]
    public int Season_Type;
    /// <summary>
    /// Season_Time
    /// </summary>
    [XmlAttribute("Season_Time")]
    public int Season_Time;
    /// <summary>
    /// Acivity_ResetType
    /// </summary>
    [XmlAttribute("Acivity_ResetType")]
    public int Acivity_ResetType;
    /// <summary>
    /// Reward_ResetType
    /// </summary>
    [XmlAttribute("Reward_ResetType")]
    public int Reward_ResetType;
    /// <summary>
    /// SeasonStart_Day
    /// </summary>
    [XmlAttribute("SeasonStart_Day")]
    public int SeasonStart_Day;
    /// <summary>
    /// SeasonEnd_Day
    /// </summary>
    [XmlAttribute("SeasonEnd_Day")]
    public int SeasonEnd_Day;
    /// <summary>
    /// BossAppearStart_Time
    /// </summary>
    [XmlAttribute("BossAppearStart_Time")]
    public int BossAppearStart_Time;
    /// <summary>
    /// BossAppearEnd_Time
    /// </summary>
    [XmlAttribute("BossAppearEnd_Time")]
    public int BossAppearEnd_Time;
    /// <summary>
    /// BossStayStart_Time
    /// </summary>
    [XmlAttribute("BossStayStart_Time")]
    public int BossStayStart_Time;
    /// <summary>
    /// BossStayEnd_Time
    /// </summary>
    [XmlAttribute("BossStayEnd_Time")]
    public int BossStayEnd_Time;
    /// <summary>
    /// BossScript
    /// </summary>
    [XmlAttribute("BossScript")]
    public string BossScript;
}
