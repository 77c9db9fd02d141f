/*
 * Attaches to a GameObject; Start, Update and OnMouseDown have empty bodies.
 */
using UnityEngine;

public class Terrain : MonoBehaviour {

	void Start () {
	
	}

    private void Update()
    {
     
    }

    void OnMouseDown()
    {
    }
}
