using UnityEngine;

public class CameraShake : MonoBehaviour
{

	public Transform camTransform;
	public float shakeDuration;

	Vector3 originalPos;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = transform;
		}
	}

	public void SetShake(float shakeTime, float shakeValue)
	{
		shakeDuration = shakeTime;
		shakeAmount = shakeValue;
	}

	void FixedUpdate()
	{
		// While time remains, the camera tilts at random by at most shakeAmount degrees, counting
		// down at decreaseFactor times game time, and levels out when the time is up.
		if (shakeDuration > 0)
		{
			camTransform.localEulerAngles = (Vector3.zero) + Random.insideUnitSphere * shakeAmount;
			shakeDuration -= Time.deltaTime * decreaseFactor;
			if (shakeDuration <= 0)
			{
				camTransform.localEulerAngles = Vector3.zero;
			}
		}
		else
		{
			shakeDuration = 0f;
		}
	}
}
