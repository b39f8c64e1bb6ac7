/*
 * Tags an object with an integer prop identifier set in the Inspector.
 */
using UnityEngine;

public class Props : MonoBehaviour
{
	public int propID;
	
}
