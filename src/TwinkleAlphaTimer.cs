/*
 * Counts LengthTime down each frame and destroys the object at zero. Once LengthTime drops below
 * StartTime, alpha alternates between visible and hidden phases, and one shared color is written
 * to every collected material.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Effect/TwinkleAlphaTimer")]
public class TwinkleAlphaTimer : MonoBehaviour
{
    List<Material> _materials;
    Color _color;

    /// <summary>
    /// 총 출력 시간.
    /// </summary>
    public float LengthTime = 10;

    /// <summary>
    /// 반짝임이 시작될 남은 시간.
    /// </summary>
    public float StartTime = 7;

    /// <summary>
    /// 초당 밝아짐 횟수.
    /// </summary>
    public float Frequency = 20;

    /// <summary>
    /// 어두워 지는 시간의 가중치. (계산용)
    /// </summary>
    float _twinkleDelay;

    void Start ()
    {
        var renderers = GetComponentsInChildren<Renderer>();

        _materials = new List<Material>();
        for (var i = 0; i < renderers.Length; i++)
        {
            // Only materials with _Color are collected; if there are none, the component removes
            // itself. The first material's color is used for all of them.
            if (renderers[i].material.HasProperty("_Color"))
                _materials.Add(renderers[i].material);
        }

        if (_materials.Count == 0)
        {
            Destroy(this);
            return;
        }
        _color = _materials[0].GetColor("_Color");
    }
	
	void Update ()
	{
        if (LengthTime < StartTime)
	    {
	        // A negative delay is the hidden phase. Otherwise the visible phase lasts
	        // LengthTime/Frequency and the hidden one 0.3 of that, capped at 0.1 seconds; for
	        // example, at 6 seconds and 20 that gives 0.3 visible and 0.09 hidden.
	        if (_twinkleDelay < 0)
	        {
		        _twinkleDelay += Time.deltaTime;

		        if (_twinkleDelay >= 0)
		        {
		            _twinkleDelay = LengthTime/Frequency;
		            _color.a = 1;
		        }
	        }
	        else
	        {
		        _twinkleDelay -= Time.deltaTime;
		        if (_twinkleDelay <= 0)
		        {
		            _twinkleDelay = (-LengthTime/Frequency)*0.3f;
		            if (_twinkleDelay < -0.1f)
		                _twinkleDelay = -0.1f;

		            _color.a = 0;				
		        }
	        }
	    }

	    foreach (Material m in _materials)
            m.SetColor("_Color", _color);


        LengthTime -= Time.deltaTime;
        if (LengthTime <= 0)
        {
			Destroy(this.gameObject);
        }
	}
}
