/*
 * Drives the craft's two engine trail particle systems and any extra systems from Player's heading
 * and tilt. It rotates particles against the heading, shifts emission between the left and right
 * trails as the craft tilts, and moves the trails' heights along a piecewise-linear table. Base
 * angles, emission rates and heights are captured in Awake and all changes are measured from them.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour
{
		public ParticleSystem trailLeft;
		public ParticleSystem trailRight;
		public ParticleSystem[] additionalParticleSystems;
		public float emissionRateAdjustment = 0.5f;
		public float adjustment1Up;
		public float adjustment1Down;
		public float adjustment2Up;
		public float adjustment2Down;
		public float adjustment3Up;
		public float adjustment3Down;
		public float adjustment4Up;
		public float adjustment4Down;
	
		public bool active = true;
	
		private float leftBaseAngle;
		private float rightBaseAngle;
		public float[] additionalSystemsBaseAngle;
	
		private float leftBaseEmissionRate;
		private float rightBaseEmissionRate;
	
		private float leftBaseY;
		private float rightBaseY;
	
		private void Awake()
		{
				leftBaseAngle = trailLeft.transform.eulerAngles.z * Mathf.Deg2Rad;
				rightBaseAngle = trailRight.transform.eulerAngles.z * Mathf.Deg2Rad;
		
				leftBaseEmissionRate = trailLeft.emissionRate;
				rightBaseEmissionRate = trailRight.emissionRate;
		
				leftBaseY = trailLeft.transform.localPosition.y;
				rightBaseY = trailRight.transform.localPosition.y;
		
				additionalSystemsBaseAngle = new float[additionalParticleSystems.Length];
				for (int i = 0; i < additionalParticleSystems.Length; i++)
						additionalSystemsBaseAngle[i] = additionalParticleSystems[i].transform.eulerAngles.z * Mathf.Deg2Rad;
		}
	
		public void UpdateTrail(float endAngle, float tilt, bool flip)
		{
				// Base angle minus heading; a heading of pi/2 with a base of 0 gives -pi/2.
				trailLeft.startRotation = -endAngle + leftBaseAngle;
				trailRight.startRotation = -endAngle + rightBaseAngle;
		
				for (int i = 0; i < additionalParticleSystems.Length; i++)
						additionalParticleSystems[i].startRotation = -endAngle + additionalSystemsBaseAngle[i];
		
				// When inactive, rotation still follows the heading but emission and positions are
				// left alone.
				if (!active)
						return;
		
				// Example: base rate 10, emissionRateAdjustment 0.5 and tilt 1 give 5 on the left
				// and 15 on the right.
				trailLeft.emissionRate = leftBaseEmissionRate * (1 - tilt * emissionRateAdjustment);
				trailRight.emissionRate = rightBaseEmissionRate * (1 + tilt * emissionRateAdjustment);

				float absTilt = Mathf.Abs(tilt);
				trailLeft.transform.localPosition = new Vector3(trailLeft.transform.localPosition.x, leftBaseY * GetPositionAdjustment(absTilt, flip), trailLeft.transform.localPosition.z);
				trailRight.transform.localPosition = new Vector3(trailLeft.transform.localPosition.x, rightBaseY * GetPositionAdjustment(absTilt, !flip), trailLeft.transform.localPosition.z);
		}
	
		private float GetPositionAdjustment(float tilt, bool up)
		{
				// Dividing by leftBaseY here and multiplying by the base Y in UpdateTrail makes
				// the inspector values the left trail's actual local heights.
				float scalePower = 1 / leftBaseY;
				float adjustment1 = 1f;
				float adjustment2 = (up ? adjustment1Up : adjustment1Down) * scalePower;
				float adjustment3 = (up ? adjustment2Up : adjustment2Down) * scalePower;
				float adjustment4 = (up ? adjustment3Up : adjustment3Down) * scalePower;
				float adjustment5 = (up ? adjustment4Up : adjustment4Down) * scalePower;

				// Tilt of 0.1 or less keeps the base height, above 0.9 gives the last adjustment,
				// and the bands between interpolate.
				if (tilt > 0.9f)
						return adjustment5;
				if (tilt > 0.7f)
						return GetPositionAdjustment(tilt, 0.6f, 0.9f, adjustment4, adjustment5); 
				if (tilt > 0.5f)
						return GetPositionAdjustment(tilt, 0.4f, 0.6f, adjustment3, adjustment4);
				if (tilt > 0.3f)
						return GetPositionAdjustment(tilt, 0.2f, 0.4f, adjustment2, adjustment3);
				if (tilt > 0.1f)
						return GetPositionAdjustment(tilt, 0, 0.2f, adjustment1, adjustment2);
				return adjustment1;
		}
	
		private float GetPositionAdjustment(float tilt, float start, float end, float adjustmentStart, float adjustmentEnd)
		{
				float tiltDelta = end - start;
				float adjustmentDelta = adjustmentEnd - adjustmentStart;
		
				float scale = 1 / tiltDelta;
				float offset = -scale * start;
		
				// Maps tilt linearly from start..end onto adjustmentStart..adjustmentEnd. Example:
				// tilt 0.8 over 0.6..0.9 gives scale 3.33 and offset -2, so two thirds of the way.
				return adjustmentDelta * (scale * tilt + offset) + adjustmentStart;
		}
	
		public void Stop()
		{
				trailLeft.Stop();
				trailRight.Stop();
		
				for (int i = 0; i < additionalParticleSystems.Length; i++)
						additionalParticleSystems[i].Stop();
		}
	
		public void Play()
		{
				trailLeft.Play();
				trailRight.Play();
		
				for (int i = 0; i < additionalParticleSystems.Length; i++)
						additionalParticleSystems[i].Play();
		}
}
