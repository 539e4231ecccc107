/*
 * Picks random spawn points around a target. It chooses an angle in degrees from one range, or
 * from several ranges weighted by their spread, then a distance, and offsets the target by both.
 * The overloads either move a Transform or return the point through an out parameter, and each
 * returns the angle used.
 */
using UnityEngine;

public class SpawnUtils
{
		public static float RandomizePosition(Transform transform, Vector3 targetPosition, FloatRange distanceRange, FloatRange angleRange)
		{
				float angle = RandomizeAngle(angleRange);
				RandomizePosition(transform, targetPosition, distanceRange, angle);
		
				return angle;
		}
	
		public static float RandomizePosition(Transform transform, Vector3 targetPosition, FloatRange distanceRange, FloatRange[] angleRanges)
		{
				float angle = RandomizeAngle(angleRanges);
				RandomizePosition(transform, targetPosition, distanceRange, angle);
		
				return angle;
		}
	
		public static void RandomizePosition(Transform transform, Vector3 targetPosition, FloatRange distanceRange, float spawnAngle)
		{
				transform.position = RandomizePosition(targetPosition, distanceRange, spawnAngle);
		}
	
		public static Vector3 RandomizePosition(Vector3 targetPosition, FloatRange distanceRange, float spawnAngle)
		{
				float distance = Random.Range(distanceRange.min, distanceRange.max);
		
				// Angle is in degrees, and the z offset is 0 so the target's z is kept. Example:
				// distance 10 at 90 degrees adds about (0, 10, 0).
				Vector3 delta = new Vector3(distance * Mathf.Cos(spawnAngle * Mathf.Deg2Rad), distance * Mathf.Sin(spawnAngle * Mathf.Deg2Rad));
		
				return targetPosition + delta;
		}
	
		public static float RandomizePosition(out Vector3 outPosition, Vector3 targetPosition, FloatRange distanceRange, FloatRange angleRange)
		{
				float spawnAngle =  RandomizeAngle(angleRange);
				outPosition = RandomizePosition(targetPosition, distanceRange, spawnAngle);
		
				return spawnAngle;
		}
	
		public static float RandomizePosition(out Vector3 outPosition, Vector3 targetPosition, FloatRange distanceRange, FloatRange[] angleRanges)
		{
				float spawnAngle =  RandomizeAngle(angleRanges);
				outPosition = RandomizePosition(targetPosition, distanceRange, spawnAngle);
		
				return spawnAngle;
		}

		public static float RandomizeAngle(FloatRange angleRange)
		{
				return Random.Range(angleRange.min, angleRange.max);
		}

		public static float RandomizeAngle(FloatRange[] angleRanges)
		{
				// An empty array returns 0.
				if (angleRanges.Length == 1)
						return RandomizeAngle(angleRanges[0]);
		
				if (angleRanges.Length > 1)
				{
						float totalSpread = 0;
						for (int i = 0; i < angleRanges.Length; i++)
								totalSpread += angleRanges[i].Spread();
			
						// Ranges are chosen in proportion to their Spread. Example: mins 0 and 90
						// with spreads 30 and 60 and a draw of 50 skip the first range, leave 20,
						// and return 110.
						float randomSpread = Random.Range(0, totalSpread);
			
						for (int i = 0; i < angleRanges.Length; i++)
						{
								if (randomSpread < angleRanges[i].Spread())
										return angleRanges[i].min + randomSpread;
				
								randomSpread -= angleRanges[i].Spread();
						}
				}
		
				return 0;
		}
}
