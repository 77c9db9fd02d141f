/*
 * Empty component: its Start and Update have no body.
 */
using UnityEngine;

public class MakeItemIconInfo : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}
}
