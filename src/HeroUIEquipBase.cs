using UnityEngine;

/// <summary>
/// Base of the equipment sub-screens that HeroUIEquip switches between. A sub-screen may have
/// stages (child panels), of which SwitchStage shows one, as the hero screen states do.
/// </summary>
public class HeroUIEquipBase : MonoBehaviour
{
	public GameObject[] _stages;

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SwitchStage(short stageNum)
	{
		if (_stages == null || stageNum < 0 || _stages.Length <= stageNum)
			return;

		for (int i = 0; i < _stages.Length; i++)
		{
			if (_stages[i] != null && _stages[i].activeSelf != (i == stageNum))
				_stages[i].SetActive(i == stageNum);
		}
	}
}
