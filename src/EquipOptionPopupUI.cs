/*
 * Shows the outcome of an option change: the option texts of the piece before and after the change
 * fill two label columns. One item card displays the changed piece; it is made on the first
 * successful show and reused after that. Nothing is shown when either piece is null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result popup of an option change: the piece's options before (A) and after (B).
/// </summary>
public class EquipOptionPopupUI : MonoBehaviour
{
	public UILabel[] _lblOptionsA;
	public UILabel[] _lblOptionsB;
	public GameObject _objEquipCardRoot;
	public GameObject _objEquipCardPrefab;

	private ManageItemCard _equipCard;

	public void ShowSuccess(ref EquipInfo equipA, ref EquipInfo equipB)
	{
		if (equipA == null || equipB == null)
			return;

		gameObject.SetActive(true);
		SetOptions(_lblOptionsA, EquipInfoPopupUI.OptionTexts(equipA));
		SetOptions(_lblOptionsB, EquipInfoPopupUI.OptionTexts(equipB));

		if (_equipCard == null)
		{
			_equipCard = NGUITools.AddChild(_objEquipCardRoot, _objEquipCardPrefab).GetComponent<ManageItemCard>();
			_equipCard.GetCollider.enabled = false;
		}
		_equipCard.UpdateCard(equipB.uid);
	}

	private static void SetOptions(UILabel[] labels, List<string> options)
	{
		for (int i = 0; i < labels.Length; i++)
		{
			// Labels beyond the option count are hidden, and options beyond the label count are
			// dropped.
			labels[i].gameObject.SetActive(i < options.Count);
			if (i < options.Count)
				labels[i].text = options[i];
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickClose()
	{
		Hide();
	}
}
