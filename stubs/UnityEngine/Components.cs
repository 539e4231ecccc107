// Stand-in for Unity's Camera, ParticleSystem, AudioSource and Animator (headless: no drawing, no sound, values only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		float aspectValue;
		bool aspectSet;

		/// <summary>Screen width / height unless set.</summary>
		public float aspect
		{
			get { return aspectSet ? aspectValue : Screen.width / (float)Screen.height; }
			set { aspectValue = value; aspectSet = true; }
		}

		/// <summary>Orthographic: the screen maps onto the view rectangle centred on the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(
				cam.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				cam.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				cam.z + position.z);
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public float startRotation;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Clear()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0f;
		}
	}
}
