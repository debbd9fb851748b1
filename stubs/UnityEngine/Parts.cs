// Stand-in for the Unity engine's components that the scene scripts call: audio, animation, colliders,
// rigidbody, and the UI's Image, Text and Button. What plays is printed, as the host's only view of it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Material : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Engine.Print(name + " plays " + clip?.name);
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		public void Play(string stateName) => Engine.Print(name + " animator plays " + stateName);
	}

	public class AnimationState
	{
		public float speed = 1f, time, length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>The host's part: a clip of the given length, as the imported asset would give.</summary>
		public void AddClip(string clipName, float length) => states[clipName] = new AnimationState { length = length };

		public AnimationState this[string clipName] => states.TryGetValue(clipName, out var state) ? state : null;

		public bool Play(string clipName)
		{
			var state = this[clipName];
			Engine.Print($"{name} plays {clipName} at speed {state.speed} from {state.time}");
			return true;
		}
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			if (enabled)
				transform.position += motion;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1f;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
