/*
 * Picks a random integer from 1 to 4 when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerScript : MonoBehaviour 
{
	void Start () 
	{
		int r = Random.Range(1, 5);
	}
}
