// Stand-in of the Unity engine, not the engine itself: the components and attributes that the
// project uses, as plain values. Nothing here simulates physics or plays sound.
using System;

namespace UnityEngine
{
	// AddForceAtPosition moves nothing: it sums the frame's forces, as Unity's GetAccumulatedForce reads them.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public Vector3 centerOfMass;
		Vector3 force;

		public void AddForceAtPosition(Vector3 force, Vector3 position) { this.force = this.force + force; }
		public Vector3 GetAccumulatedForce() => force;
		internal void ClearForces() { force = Vector3.zero; }
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float steerAngle;
		public float suspensionDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	// With no clips to play, a sound plays until the next frame starts.
	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		int playedFrame = -1;

		public void Play() { playedFrame = Time.frameCount; }
		public bool isPlaying => playedFrame == Time.frameCount;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
