using UnityEngine;

/// <summary>
/// A hero slot of the picture book: the hero's portrait under a veil until the hero is collected,
/// its new and master marks, and in the info's evolution line its grade and whether it is the one
/// shown. A click opens the hero's info.
/// </summary>
public class PictureBookUISlotCharacter : MonoBehaviour
{
	public UISprite _imgPortrait;
	public UISprite _veil;
	public UISprite _sprNewSign;
	public UISprite _sprMaster;
	public UISprite _sprChoice;
	public UISprite[] _sprGrade;
	public UIDragCamera _dragCamera;

	public HeroTableData _heroData;
	private HeroCollectionBookTableData _collectionData;

	public void Setup(HeroCollectionBookTableData collectionData, int heroId, UIDraggableCamera cam)
	{
		SetupEvolutionHeroData(heroId, collectionData);
		if (_dragCamera != null) _dragCamera.draggableCamera = cam;
		_veil.enabled = true;
		_sprNewSign.gameObject.SetActive(false);
		_sprMaster.gameObject.SetActive(false);
	}

	public void SetupEvolutionHeroData(int heroId, HeroCollectionBookTableData collectionData)
	{
		_collectionData = collectionData;
		_heroData = Table<HeroTableData>.GetProperty(heroId);
		if (_heroData != null && _imgPortrait != null)
			_imgPortrait.spriteName = _heroData.IconID;
	}

	public void CheckNewSign()
	{
		_sprNewSign.gameObject.SetActive(_heroData != null && PictureBookUI.Instance.CheckNewSignHeroSlot(_heroData.ID));
	}

	public void CheckMasterLevel()
	{
		_sprMaster.gameObject.SetActive(_heroData != null && HeroInven.Instance.IsMasterHeroToTid(_heroData.ID));
	}

	public void SetEvolutionGradeStar(int grade)
	{
		for (int i = 0; i < _sprGrade.Length; i++)
			_sprGrade[i].gameObject.SetActive(grade > i);
	}

	/// <summary>
	/// Marks this slot when it holds the hero whose info is shown.
	/// </summary>
	public void SetChoiceImage(int showHeroId, int heroId, int tabState, HeroCollectionBookTableData collectionData)
	{
		_sprChoice.gameObject.SetActive(showHeroId == heroId);
	}

	void OnClick()
	{
		if (_heroData != null)
			PictureBookUI.Instance.OnClickInfo(_heroData, _collectionData);
	}
}
