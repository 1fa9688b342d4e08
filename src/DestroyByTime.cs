/*
 * Destroys its GameObject time seconds after Start; the default is one second.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{

	public float time=1.0f;

	void Start () 
	{
		Destroy (this.gameObject, time);
	}

}
