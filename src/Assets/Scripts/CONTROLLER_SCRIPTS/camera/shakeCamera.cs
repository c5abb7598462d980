/*
 * Shakes the object by up to 0.7 in x and y around its starting spot while shake, counted down in
 * seconds, stays positive.
 */
using UnityEngine;

public class shakeCamera : MonoBehaviour {

	public float shake;
	private float shakeAmount = 0.7f;
	private Vector3 originalPos;

	void Start()
	{
		// Both branches of Update write this position every frame, so any other move of the object
		// gets overwritten.
		originalPos = transform.localPosition;
	}

	void Update()
	{
		if(shake > 0)
		{
			transform.localPosition = originalPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			shake -= Time.deltaTime;
		}else
		{
			shake = 0;
			transform.localPosition = originalPos;
		}
	}
}
