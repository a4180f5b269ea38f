using UnityEngine;

/// <summary>
/// No movement is done by this component yet.
/// </summary>
public class Controller_ObjectMoving : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void MoveX(float targetxpos)
    {

    }
}
