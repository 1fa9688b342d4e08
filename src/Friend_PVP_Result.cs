/*
 * Friend PVP result screen that pulses two glow images forever, each fade's completion starting
 * the opposite fade. back_onclick ends it by returning to PVE, killing the tweens and destroying
 * the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Friend_PVP_Result : MonoBehaviour 
{
	public Image light_2;
	public Image light_3;
	// Use this for initialization
	void Start () 
	{
		fade_in();
	}

	void fade_in()
	{
		light_3.DOFade(1, 1);
		light_2.DOFade(1, 1).OnComplete(()=>fade_out());
	}
	
	void fade_out()
	{
		light_3.DOFade(0, 1);
		light_2.DOFade(0, 1).OnComplete(()=>fade_in());
	}

	public void back_onclick()
	{
		Define.UI_Root_mngr.switch_to_pve();
		// The tweens are killed before Destroy so the OnComplete chain stops calling into the
		// destroyed images.
		light_2.DOKill();
		light_3.DOKill();
		Destroy(gameObject);
	}
}
