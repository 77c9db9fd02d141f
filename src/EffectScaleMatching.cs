using UnityEngine;

/// <summary>
/// 타겟의 캐릭터 크기를 맞춤
/// </summary>
[AddComponentMenu("Scripts/Effect/ScaleMatching")]
public class EffectScaleMatching : MonoBehaviour
{
	
}
