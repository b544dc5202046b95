using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera it sits on for a moment, then puts it back where it was.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public float shakeTime = 0.3f;
	public float shakeAmount = 0.1f;

	Vector3 originPosition;

	void Awake()
	{
		originPosition = transform.localPosition;
	}

	/// <summary>
	/// A new shake restarts the running one, so the camera always returns to its own place.
	/// </summary>
	public void CameraShaking()
	{
		StopCoroutine("ShakeCo");
		StartCoroutine("ShakeCo");
	}

	IEnumerator ShakeCo()
	{
		float endTime = Time.time + shakeTime;
		while (Time.time < endTime)
		{
			transform.localPosition = originPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			yield return null;
		}
		transform.localPosition = originPosition;
	}
}
