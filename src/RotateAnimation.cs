/*
 * Spins its object about its forward axis at speed degrees per second. It uses real time, so it
 * keeps turning while Time.timeScale is zero, and StopAnim and StartAnim pause and resume it.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
	public float speed = -75f;
	private float lastTime;
	private bool isCancelled;
	void Start () {
		lastTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		if (isCancelled) {
			return;
		}
		// The rotation uses the real time elapsed since the last frame, so the speed does not
		// depend on the frame rate.
		var delta = Time.realtimeSinceStartup - lastTime;
		transform.Rotate(transform.forward * delta * speed);
		lastTime = Time.realtimeSinceStartup;

	}

	public void StopAnim()
	{
		isCancelled = true;
	}

	public void StartAnim()
	{
		isCancelled = false;
		// Resetting lastTime stops a resumed spin from jumping by the whole paused interval.
		lastTime = Time.realtimeSinceStartup;
	}
}
