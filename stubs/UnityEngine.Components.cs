// Stand-in for the Unity engine's built-in components: physics bodies and colliders (values only;
// what the physics would give, such as a wheel's rpm and ground hit, the host sets), meshes and
// renderers (no drawing), camera, audio, animation and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1;
	}

	public class CharacterJoint : Component {
		public Rigidbody connectedBody;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit {
		public Vector3 point;
	}

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, steerAngle, suspensionDistance, radius, mass, rpm;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		/// <summary>Set by the host: whether the wheel touches the ground, and where.</summary>
		public bool isGrounded;
		public WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit) {
			hit = groundHit;
			return isGrounded;
		}
	}

	/// <summary>A contact the host sends as OnCollisionEnter.</summary>
	public class Collision {
		public readonly GameObject gameObject;
		public readonly Collider collider;
		/// <summary>The body that other or one of its parents carries.</summary>
		public readonly Rigidbody rigidbody;
		public readonly Vector3 relativeVelocity;

		public Collision(GameObject other, Vector3 relativeVelocity) {
			gameObject = other;
			collider = other.GetComponent<Collider>();
			for (Transform t = other.transform; rigidbody == null && t != null; t = t.parent) rigidbody = t.GetComponent<Rigidbody>();
			this.relativeVelocity = relativeVelocity;
		}
	}

	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };

		public int subMeshCount { get { return submeshes.Count; } }
		public int[] triangles { get { return submeshes.SelectMany(t => t).ToArray(); } set { SetTriangles(value, 0); } }
		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) {
			while (submeshes.Count <= submesh) submeshes.Add(new int[0]);
			submeshes[submesh] = triangles;
		}
		/// <summary>Normals serve only the renderer, which the stand-in has not.</summary>
		public void RecalculateNormals() { }

		internal Mesh copy() {
			Mesh m = new Mesh { name = name, vertices = (Vector3[])vertices.Clone() };
			m.submeshes.Clear();
			m.submeshes.AddRange(submeshes);
			return m;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		bool own;

		/// <summary>The object's own copy of the shared mesh, made on first use.</summary>
		public Mesh mesh {
			get {
				if (!own && sharedMesh != null) { sharedMesh = sharedMesh.copy(); own = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material material {
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	/// <summary>Screen and world units are the same, as for a UI camera.</summary>
	public class Camera : Behaviour {
		public float[] layerCullDistances = new float[32];

		public static Camera main {
			get {
				return Host.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Plays its clip for length seconds of the host's clock.</summary>
	public class Animation : Behaviour {
		public float length = 1;
		float end = float.NegativeInfinity;
		public bool isPlaying { get { return Time.time < end; } }
		public void Play() { end = Time.time + length; }
		public void Stop() { end = float.NegativeInfinity; }
	}

	public class GUITexture : Behaviour { }

	public class GUIStyle { }

	public class GUISkin {
		public GUIStyle window = new GUIStyle();
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
	}

	public static class GUILayout {
		/// <summary>What the last OnGUI pass drew.</summary>
		public static readonly List<string> drawn = new List<string>();
		public static void BeginArea(Rect area, GUIStyle style) { }
		public static void Label(string text) { drawn.Add(text); }
		public static void EndArea() { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
