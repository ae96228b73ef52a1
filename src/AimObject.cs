/*
 * Pulses uniform scale between 0.5 and 1 at 0.6 per second; another script must call UpdateObj
 * each frame, after Start.
 */
using UnityEngine;

public class AimObject : MonoBehaviour
{
	static float diff, upScale = 1f, downScale = 0.5f;
	static float speed = 0.6f;
	
	Transform tf;
	
	float cur;

	bool exceed;
	
	void Start()
	{
		tf = transform;
		cur = downScale;
		// Shared offset staggers instances by 0.08: a seventh gets 1.06, wrapped to 0.06, then
		// raised to 0.56.
		diff += 0.08f;
		cur += diff;
		
		while(cur > upScale)
			cur -= upScale;
		if(cur < downScale)
			cur += downScale;
	}
	
	public void UpdateObj()
	{
		if(exceed)
		{
			cur -= speed * Time.deltaTime;
			if(cur < downScale)
			{
				exceed = false;
				cur = downScale;
			}
		}
		else
		{
			cur += speed * Time.deltaTime;
			if(cur > upScale)
			{
				exceed = true;
				cur = upScale;
			}
		}
		tf.localScale = Vector3.one * cur;
	}
}
