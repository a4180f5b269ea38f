/*
 * Shakes the object around a saved rest point for a limited time and then puts it back. StartShake
 * begins a shake, Update applies a random offset each frame, and StopShake (called directly or
 * when the timer runs out) restores the rest point.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private float ShakeArea = 5f;
	private float ShakeTimeLimit = 1f;
	private float ShakeTime;

	private bool isShake = false;

	private Vector3 CurrentPos;

	// Use this for initialization
	void Start ()
	{
		CurrentPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( isShake == true )
		{
			ShakeTime += Time.deltaTime;
			if ( ShakeTime <= ShakeTimeLimit )
			{
				// One random value is used for both x and y, so the offset lies on the diagonal;
				// for example, an = -3 moves the object by (-3, -3).
				float an = Random.Range(-ShakeArea,ShakeArea);
				transform.position = new Vector3(CurrentPos.x + an, CurrentPos.y + an ,CurrentPos.z);
			}
			else
			{	// shake End
				StopShake();
			}
		}
	}

	public void StartShake()
	{
		// The rest point is saved only when no shake is running, so calling this again mid-shake
		// keeps the real origin and does not save a shaken position.
		if ( isShake == false )
			CurrentPos = transform.position ;
		isShake = true;
	}
	public void StopShake()
	{
		ShakeTime = 0;
		isShake = false;

		transform.position = CurrentPos;
	}
}
