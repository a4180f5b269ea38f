/*
 * Empty MonoBehaviour that defines no fields and does nothing in Start or Update.
 */
using UnityEngine;

public class MailCommonPop : MonoBehaviour
{
    //-------------------------------------------------------------------------------------------------
	void Start ()
    {
	
	}
	
	//-------------------------------------------------------------------------------------------------
	void Update ()
    {
	
	}
}
