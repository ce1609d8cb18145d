/*
 * Keeps the name of the spinner segment it last touched as the spin result. On each exit it ticks
 * at pitch 1 + multiplier / 25.
 */
using UnityEngine;
using UnityEngine.UI;

public class needle : MonoBehaviour
{


	string SpinCoins = "5";

	public spinner _spinner;
	public Text scoretext;
	bool Playonce;
	public AudioSource tiktik;


	void OnTriggerStay2D (Collider2D col)
	{
		SpinCoins = col.gameObject.name;
	}


	private void OnTriggerExit2D (Collider2D col)
	{
		tiktik.pitch = _spinner.multiplier / 25f + 1f;
		tiktik.Play ();
	}


	public string getSpin ()
	{
		return SpinCoins;
	}

}
