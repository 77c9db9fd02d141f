/*
 * Drives the two stages of the hero enchant screen. Stage 0 places the active hero and waits for a
 * material picked from the shared list. OnClickEnchant sends the request through HeroUIStateUP. A
 * coroutine then waits until HeroUIStateUP's stored result changes and switches to stage 1, which
 * shows the new enchant level and experience.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Stages of the hero enchant state (HeroUIStateUP): stage 0 the active hero and a material
/// chosen from the shared list, stage 1 the enchant result.
/// </summary>
public class HeroUIUP : MonoBehaviour
{
	public static HeroUIUP Instance;

	public HeroUISlotHero _baseCard;
	public HeroUISlotHero _materialCard;
	public UIButton _btnEnchant;
	public UILabel _lblEnchant;
	public UILabel _lblEnchantExp;

	void Awake()
	{
		Instance = this;
	}

	void SetupStage(short stageNum)
	{
		HeroInfo hero = HeroInven.Instance.ActiveHero;
		if (stageNum == 0)
		{
			_baseCard.Setup(hero);
			_baseCard.ChangeState(HeroUIConst.StateTypeCard.kActive);
			_materialCard.ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
			// Enchant stays off until OnClickSlot has filled the material card.
			_btnEnchant.isEnabled = false;
		}
		else if (stageNum == 1 && HeroUIStateUP.Instance.packetResult != null)
		{
			// An enchant of 3 is shown as +3.
			_lblEnchant.text = string.Format("+{0}", HeroUIStateUP.Instance.packetResult.enchant);
			_lblEnchantExp.text = HeroUIStateUP.Instance.packetResult.enchant_exp.ToString();
		}
	}

	public void OnClickSlot(HeroUISlotHero selectCard)
	{
		_materialCard.Setup(selectCard._heroData);
		_materialCard.ChangeState(HeroUIConst.StateTypeCard.kActive);
		_btnEnchant.isEnabled = true;
	}

	public void OnClickEnchant()
	{
		if (_materialCard._heroData == null)
			return;

		// The current result is kept so the change can be detected when the reply arrives.
		S2C_Hero_Enchant before = HeroUIStateUP.Instance.packetResult;
		HeroUIStateUP.Instance.Send_C2S_Hero_Enchant(_baseCard._heroData.uid, _materialCard._heroData.uid);
		// Stops any earlier wait so that only one coroutine switches the stage.
		StopCoroutine("WaitResult");
		StartCoroutine("WaitResult", before);
	}

	private IEnumerator WaitResult(S2C_Hero_Enchant before)
	{
		// Compares by reference and waits one frame per check until a new result object is stored.
		while (HeroUIStateUP.Instance.packetResult == before)
			yield return null;

		HeroUIStateUP.Instance.SwitchStage(1);
	}
}
