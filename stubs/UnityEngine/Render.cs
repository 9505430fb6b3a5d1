// Stands in for Unity's cameras, renderers, materials, lights, animation and particles: they hold what is set, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float farClipPlane = 1000;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>x and y run 0..1 across the view, z is the depth in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1e-6f)
				return new Vector3(0.5f, 0.5f, local.z);
			float x = local.x / (local.z * HalfHeight * Aspect), y = local.y / (local.z * HalfHeight);
			return new Vector3(0.5f + x / 2, 0.5f + y / 2, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * HalfHeight * Aspect, y = (position.y / Screen.height * 2 - 1) * HalfHeight;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class FlareLayer : Behaviour { }

	public class Texture : Object { }
	public class RenderTexture : Texture { }
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { floats = new Dictionary<string, float>(source.floats); name = source.name; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
	}

	/// <summary>Editor drawing: never sent here, so it draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Graphics
	{
		/// <summary>The materials blitted with, in order, for a run to read back.</summary>
		public static readonly List<Material> blits = new List<Material>();
		/// <summary>
		/// Without a material nothing is copied into dest, unlike Unity's Blit, which copies the
		/// source into it.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (blits.Count > 1000)
				blits.RemoveAt(0);
			blits.Add(mat);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material materialValue;
		/// <summary>
		/// Unlike Unity, which hands each renderer its own copy of the shared material, this
		/// returns the assigned material itself, or a blank one made on first use.
		/// </summary>
		public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public int playCount;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playCount++; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly List<string> triggers = new List<string>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class AnimationClip : Object { }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public string lastPlayed;
		/// <summary>
		/// Always reports success here, even with no clip, where Unity returns false.
		/// </summary>
		public bool Play() { lastPlayed = clip?.name; return true; }
		public bool Play(string animation) { lastPlayed = animation; return true; }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

		/// <summary>Linear between the keys, held flat beyond the first and last.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}
}
