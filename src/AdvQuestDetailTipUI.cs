/*
 * Displays one failed-quest tip at a time from the FailedTipTableData list, with previous and next
 * buttons stepping through it. tip_Index is the only state. It starts at 0 and survives Hide, so
 * reopening resumes at the last tip. The step methods move the index and call Show again, and they
 * also restore the opposite button, which Show may have hidden at an end of the list.
 */
using UnityEngine;

// 실패 팁 팝업창
public class AdvQuestDetailTipUI : MonoBehaviour
{
	public UILabel _label_Tip_Number;						// 팁 번호
	public UILabel _label_Tip_Title;							// 팁 제목
	public DownloadSprite _label_Tip_Image;						// 팁 이미지
	public UILabel _label_Tip_Description;						// 팁 설명
	public UILabel _label_Tip_PositionInfo;						// 이동 방법

	public GameObject _btn_Prev;
	public GameObject _btn_Next;

	private int tip_Index;

	/// <summary>
	/// This runs when a parent is deactivated while this object is still active itself. Turning it
	/// off here keeps the popup closed when the parent comes back.
	/// </summary>
	void OnDisable()
	{
		if (gameObject.activeSelf)
			gameObject.SetActive (false);
	}

	public void Show()
	{
		if (_label_Tip_Number != null)
			_label_Tip_Number.text = Table<FailedTipTableData>.DataList [tip_Index].TipNumber.ToString("D2");

		if (_label_Tip_Title != null)
			_label_Tip_Title.text = Table<FailedTipTableData>.DataList [tip_Index].Title;

		if (_label_Tip_Image != null)
		{
			string img_str = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), Table<FailedTipTableData>.DataList [tip_Index].Image);
			_label_Tip_Image.SetTexture(img_str, new Vector2(460f, 190f));
		}
		if (_label_Tip_Description != null)
			_label_Tip_Description.text = Table<FailedTipTableData>.DataList [tip_Index].Description;
		
		if (_label_Tip_PositionInfo != null)
			_label_Tip_PositionInfo.text = Table<FailedTipTableData>.DataList [tip_Index].PositionInfo;

		// Show hides buttons at the ends but never shows them again; ChangeTipNext and
		// ChangeTipPrev turn them back on.
		if (tip_Index == 0)
			_btn_Prev.gameObject.SetActive (false);
		else if (tip_Index == Table<FailedTipTableData>.DataList.Length - 1)
			_btn_Next.gameObject.SetActive (false);
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void ChangeTipNext()
	{
		if (tip_Index < Table<FailedTipTableData>.DataList.Length - 1)
		{
			tip_Index++;
			Show ();

			if (!_btn_Prev.gameObject.activeSelf)
				_btn_Prev.gameObject.SetActive (true);
		}
	}

	public void ChangeTipPrev()
	{
		if (tip_Index > 0)
		{
			tip_Index--;
			Show ();

			if (!_btn_Next.gameObject.activeSelf)
				_btn_Next.gameObject.SetActive (true);
		}
	}
}
