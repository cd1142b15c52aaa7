// Stand-in for Unity's rendering, UI placement, animation and audio: Camera (projection onto a
// 1920x1080 screen), Canvas, RectTransformUtility, Color, property blocks, Light, ParticleSystem
// emission, Gizmos (does nothing), AnimationCurve, Animator (keeps its parameters and sends the walk
// clip's footfall events), AudioClip and AudioSource (each sound that starts is written out).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint)
        {
            var local = camera.transform.InverseTransformDirection(worldPoint - camera.transform.position);
            // Assumes a 1920x1080 screen whatever the real size; Unity uses the camera's pixel
            // size.
            float focal = 540 / Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(960 + local.x / local.z * focal, 540 + local.y / local.z * focal);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's rotation and scale, and always returns true,
            // unlike Unity.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class MeshRenderer : Component
    {
        private readonly MaterialPropertyBlock kept = new MaterialPropertyBlock();

        /// <summary>
        /// Colours merge into the kept ones here; Unity replaces the whole block.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            foreach (var pair in properties.colors)
            {
                kept.colors[pair.Key] = pair.Value;
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            foreach (var pair in kept.colors)
            {
                dest.colors[pair.Key] = pair.Value;
            }
        }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        private bool emitting = true;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        // Hermite between the two keys around time, held flat beyond the ends.
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float d = b.time - a.time, s = (time - a.time) / d, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * d * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }

        // The key's tangents take the mean slope of its two neighbouring segments.
        public void SmoothTangents(int index, float weight)
        {
            Keyframe prev = keys[Math.Max(index - 1, 0)], next = keys[Math.Min(index + 1, keys.Length - 1)];
            float slope = next.time > prev.time ? (next.value - prev.value) / (next.time - prev.time) : 0;
            keys[index].inTangent = keys[index].outTangent = slope;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private float stepTime;
        private bool leftFoot;

        /// <summary>
        /// A trigger stays set for good here, unlike Unity, where a transition that uses it resets
        /// it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public bool GetTrigger(string name) => triggers.Contains(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

        public void SetFloat(string name, float value, float dampTime, float deltaTime) =>
            floats[name] = Mathf.Lerp(GetFloat(name), value, dampTime > 0 ? deltaTime / (dampTime + deltaTime) : 1);

        // Stands in for the walk clip's events: a footfall every 0.4 s while moving.
        private void Update()
        {
            if (GetFloat("MoveMagnitude") <= 0.1f)
            {
                return;
            }
            stepTime += Time.deltaTime;
            if (stepTime >= 0.4f)
            {
                stepTime -= 0.4f;
                leftFoot = !leftFoot;
                Engine.SendMessage(gameObject, leftFoot ? "FootFallL" : "FootFallR");
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float minDistance = 1, maxDistance = 500, dopplerLevel = 1, spread;
        public AudioRolloffMode rolloffMode;
        private readonly Dictionary<AudioSourceCurveType, AnimationCurve> curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip?.name);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound: " + oneShot.name);
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => curves[type] = curve;
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) => curves[type];
    }
}
