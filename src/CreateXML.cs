using UnityEngine;

/// <summary>
/// Component with empty Start and Update.
/// </summary>
public class CreateXML : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
