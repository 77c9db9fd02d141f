using UnityEngine;

/// <summary>
/// The 3D hero models of the hero screens, with their background, stand area and upgrade
/// effects: one model holder for the hero (ModelType.Hero) and one for the added hero
/// (ModelType.HeroAddition).
/// </summary>
public class HeroUIModelManager : MonoBehaviour
{
	public enum EffectEnum
	{
		kLeft,
		kRight,
		kRed,
		kYellow,
	}

	public static HeroUIModelManager Instance;

	public GameObject[] _modelPositions;		// 0 : Hero, 1 : HeroAddition
	public GameObject[] _charAreaEffects;		// 0 : Hero, 1 : HeroAddition
	public GameObject _backEffect;
	public GameObject[] _effects;				// 왼쪽 빨강, 왼쪽 노랑, 오른쪽 빨강, 오른쪽 노랑
	public UITweener[] _modelTweens;

	void Awake()
	{
		Instance = this;
	}

	private static int Index(HeroUIConst.ModelType type)
	{
		return type == HeroUIConst.ModelType.Hero ? 0 : 1;
	}

	public void Show(HeroUIConst.ModelType type)
	{
		gameObject.SetActive(true);
		_modelPositions[Index(type)].SetActive(true);
	}

	public void Hide()
	{
		for (int i = 0; i < _modelPositions.Length; i++)
		{
			for (int j = _modelPositions[i].transform.childCount - 1; j >= 0; j--)
				DestroyModel(_modelPositions[i].transform.GetChild(j).gameObject);
		}
		TurnOffEffect();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes the hero's model under the holder of the type and gives it back.
	/// </summary>
	public GameObject GetHeros(HeroUIConst.ModelType type, HeroTableData data)
	{
		GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(ResourceManager.CharacterPath() + data.DataCode);
		if (prefab == null)
			return null;

		Show(type);
		GameObject model = NGUITools.AddChild(_modelPositions[Index(type)], prefab);
		model.transform.localPosition = Vector3.zero;
		model.transform.localScale = Vector3.one * (data.UIScale * 0.01f);
		model.SetActive(false);
		UICharacter character = model.AddComponent<UICharacter>();
		character._showShadow = false;
		character._enableNavmesh = false;
		model.SetActive(true);
		character.SetLayerName("NGUI");
		return model;
	}

	public void DestroyModel(GameObject model)
	{
		if (model != null)
			Destroy(model);
	}

	public void SwitchBackEffect(bool isOn)
	{
		if (_backEffect != null) _backEffect.SetActive(isOn);
	}

	public void SwitchCharAreaEffect(HeroUIConst.ModelType type, bool isOn)
	{
		if (_charAreaEffects != null && _charAreaEffects[Index(type)] != null)
			_charAreaEffects[Index(type)].SetActive(isOn);
	}

	public void TurnOnEffect(EffectEnum side, EffectEnum color)
	{
		TurnOffEffect();
		int idx = (side == EffectEnum.kLeft ? 0 : 2) + (color == EffectEnum.kRed ? 0 : 1);
		if (_effects != null && idx < _effects.Length && _effects[idx] != null)
			_effects[idx].SetActive(true);
	}

	public void TurnOffEffect()
	{
		if (_effects == null) return;
		for (int i = 0; i < _effects.Length; i++)
		{
			if (_effects[i] != null) _effects[i].SetActive(false);
		}
	}

	/// <summary>
	/// Plays the model animation idx and calls onFinished when it ends.
	/// </summary>
	public void PlayModelAnimation(int idx, EventDelegate onFinished)
	{
		UITweener tween = _modelTweens[idx];
		tween.onFinished.Clear();
		tween.onFinished.Add(onFinished);
		tween.ResetToBeginning();
		tween.Play(true);
	}
}
