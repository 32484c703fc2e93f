// Stand-in for the Unity engine host: a plain physics step (wheel-driven bodies on flat ground, box overlaps for triggers and collisions, ray casts), no solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public bool isKinematic;
		internal Vector3 lastPosition;
	}

	public enum ConfigurableJointMotion { Locked, Limited, Free }

	/// <summary>Holds the connected body where it stood, seen from this body, when the joint was made.</summary>
	public class ConfigurableJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis;
		public Vector3 secondaryAxis;
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularZMotion;
		internal Rigidbody heldBody;
		internal Vector3 heldOffset;
		internal Quaternion heldRotation;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the collider, turned with its object.</summary>
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 half = Vector3.Scale(size, transform.localScale) / 2f;
			Quaternion r = transform.rotation;
			// The box is widened to stay aligned with the world axes, so a turned collider covers
			// more space than Unity's oriented box does.
			Vector3 e = Abs(r * new Vector3(half.x, 0, 0)) + Abs(r * new Vector3(0, half.y, 0)) + Abs(r * new Vector3(0, 0, half.z));
			min = c - e;
			max = c + e;
		}
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody b = t.GetComponent<Rigidbody>();
					if (b != null) return b;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
	}

	/// <summary>A wheel that rolls on the ground plane (y = 0) and drives its body with torque, brake and steer angle.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.4f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		float spin;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation * Quaternion.Euler(spin, steerAngle, 0);
		}

		/// <summary>True while the wheel touches the ground.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			Vector3 p = transform.position;
			hit = new WheelHit { point = new Vector3(p.x, 0, p.z) };
			// The hit's collider is left null here, whereas Unity fills in the collider the wheel
			// touches; contact is tested only against the plane y = 0.
			return p.y - radius <= 0.05f;
		}

		internal void Roll(float speed, float dt)
		{
			rpm = speed / (2 * Mathf.PI * radius) * 60f;
			spin = Mathf.Repeat(spin + rpm * 6f * dt, 360);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>Resistance that slows a driven body when no torque pushes it.</summary>
		const float rollingDrag = 0.5f;
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = -1)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			// Triggers and wheel colliders are never hit here, whereas Unity by default also hits
			// triggers; the default mask of -1 also takes in the Ignore Raycast layer, which
			// Unity's default mask leaves out.
			foreach (Collider c in Live().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				float d;
				if (Slab(ray, min, max, out d) && d <= maxDistance && d < hit.distance)
					hit = new RaycastHit { distance = d, point = ray.origin + ray.direction * d, collider = c };
			}
			return hit.collider != null;
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			// A ray that starts inside a box hits it at distance 0 here, whereas Unity reports no
			// hit for a collider the ray starts inside.
			distance = near;
			return true;
		}

		static List<Collider> Live()
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => !(c is WheelCollider)).ToList();
		}

		/// <summary>Moves the bodies, then reports trigger and collision contacts that began, go on or ended.</summary>
		internal static void Simulate(float dt)
		{
			var bodies = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList();
			foreach (Rigidbody body in bodies)
			{
				body.lastPosition = body.transform.position;
				if (body.isKinematic) continue;
				Drive(body, dt);
				// No gravity is applied here, unlike Unity, which pulls every non-kinematic body
				// down by default.
				body.transform.position += body.velocity * dt;
				if (body.angularVelocity.y != 0) body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.y * Mathf.Rad2Deg * dt, Vector3.up) * body.transform.rotation;
			}
			foreach (ConfigurableJoint joint in Engine.Objects.SelectMany(o => o.components.OfType<ConfigurableJoint>()).ToList()) Hold(joint);
			Contacts();
		}

		static void Drive(Rigidbody body, float dt)
		{
			WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>();
			if (wheels.Length == 0) return;
			Vector3 forward = body.transform.forward;
			float speed = Vector3.Dot(body.velocity, forward);
			float push = wheels.Sum(w => w.motorTorque / w.radius) / body.mass;
			float brake = wheels.Sum(w => w.brakeTorque / w.radius) / body.mass + rollingDrag;
			speed += push * dt;
			float slow = brake * dt;
			speed = Math.Abs(speed) <= slow ? 0 : speed - Math.Sign(speed) * slow;
			WheelCollider steering = wheels.FirstOrDefault(w => w.steerAngle != 0);
			if (steering != null)
			{
				float wheelBase = Math.Max(1f, wheels.Max(w => w.transform.localPosition.z) - wheels.Min(w => w.transform.localPosition.z));
				float yaw = speed * (float)Math.Tan(steering.steerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt;
				body.transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * body.transform.rotation;
			}
			body.velocity = body.transform.forward * speed;
			foreach (WheelCollider w in wheels) w.Roll(speed, dt);
		}

		static void Hold(ConfigurableJoint joint)
		{
			Rigidbody own = joint.GetComponent<Rigidbody>();
			if (joint.connectedBody == null || own == null) return;
			if (joint.heldBody != joint.connectedBody)
			{
				joint.heldBody = joint.connectedBody;
				joint.heldOffset = joint.transform.InverseTransformPoint(joint.connectedBody.transform.position);
				joint.heldRotation = Quaternion.Inverse(joint.transform.rotation) * joint.connectedBody.transform.rotation;
			}
			joint.connectedBody.transform.position = joint.transform.TransformPoint(joint.heldOffset);
			joint.connectedBody.transform.rotation = joint.transform.rotation * joint.heldRotation;
			joint.connectedBody.velocity = own.velocity;
		}

		static void Contacts()
		{
			List<Collider> colliders = Live();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ba = a.attachedRigidbody, bb = b.attachedRigidbody;
					if ((ba == null && bb == null) || ba == bb || !Overlap(a, b)) continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool began = !touching.Contains(pair);
					// Solid pairs that go on touching get no OnCollisionStay here, unlike Unity,
					// which sends it on each physics step while they touch.
					if (a.isTrigger || b.isTrigger)
					{
						Send(a, b, began ? "OnTriggerEnter" : "OnTriggerStay", b);
						Send(b, a, began ? "OnTriggerEnter" : "OnTriggerStay", a);
					}
					else if (began)
					{
						Vector3 relative = (ba == null ? Vector3.zero : ba.velocity) - (bb == null ? Vector3.zero : bb.velocity);
						Vector3 amin, amax;
						a.Bounds(out amin, out amax);
						var contact = new[] { new ContactPoint { point = (amin + amax) / 2f } };
						Send(a, b, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative, contacts = contact });
						Send(b, a, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -relative, contacts = contact });
						Stop(ba);
						Stop(bb);
					}
					else
					{
						// A still or kinematic solid goes on holding back a body that keeps pushing into it.
						if (bb == null || bb.isKinematic) Stop(ba);
						if (ba == null || ba.isKinematic) Stop(bb);
					}
				}
			}
			foreach (KeyValuePair<Collider, Collider> gone in touching.Where(p => !now.Contains(p)).ToList())
			{
				if (!gone.Key || !gone.Value) continue;
				bool trigger = gone.Key.isTrigger || gone.Value.isTrigger;
				Send(gone.Key, gone.Value, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)gone.Value : new Collision { collider = gone.Value, contacts = new ContactPoint[0] });
				Send(gone.Value, gone.Key, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)gone.Key : new Collision { collider = gone.Key, contacts = new ContactPoint[0] });
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		/// <summary>A solid hit puts the moving body back where it stood before this step and stops it.</summary>
		static void Stop(Rigidbody body)
		{
			if (body == null || body.isKinematic) return;
			body.transform.position = body.lastPosition;
			body.velocity = Vector3.zero;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>The message goes to the collider's object and, where it differs, to its body's object.</summary>
		static void Send(Collider self, Collider other, string message, object arg)
		{
			self.gameObject.SendMessage(message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
		}
	}
}
