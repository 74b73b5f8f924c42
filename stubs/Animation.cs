// Stand-in for the Unity engine: animators, legacy animations, particle systems, materials and
// sound. Nothing is drawn or heard: states and clocks only, moved on by the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Only the bare state name matches; Unity's IsName also matches the full path with the
        /// layer name in front.
        /// </summary>
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>One state a clip, named after it; starts in the first clip's state.</summary>
    public class Animator : Behaviour, IFrameAdvance
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        private string state;
        private float normalizedTime;

        void OnEnable()
        {
            state = Clip(null)?.name;
            normalizedTime = 0;
        }

        AnimationClip Clip(string name)
        {
            var clips = runtimeAnimatorController?.animationClips ?? new AnimationClip[0];
            return name == null ? clips.FirstOrDefault() : clips.FirstOrDefault(c => c.name == name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            // layer is ignored: there is only ever one layer, unlike Unity, which reports the
            // state of the layer asked for.
            return new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            if (Clip(stateName) == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            state = stateName;
            this.normalizedTime = normalizedTime;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0)
        {
            var clip = Clip(stateName);
            Play(stateName, layer, clip != null && clip.length > 0 ? fixedTime / clip.length : 0);
        }

        void IFrameAdvance.Advance()
        {
            var clip = Clip(state);
            if (clip != null && clip.length > 0) normalizedTime += Time.deltaTime * speed / clip.length;
        }
    }

    /// <summary>Legacy animation: Play(name) runs that clip for its length.</summary>
    public class Animation : Behaviour, IFrameAdvance
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        private AnimationClip playing;
        private float playedFor;

        public bool Play(string animation)
        {
            playing = clips.FirstOrDefault(c => c.name == animation);
            playedFor = 0;
            return playing != null;
        }

        public bool IsPlaying(string animation)
        {
            return playing != null && playing.name == animation && playedFor < playing.length;
        }

        void IFrameAdvance.Advance() { playedFor += Time.deltaTime; }
    }

    /// <summary>Stopped once its duration has passed since it was enabled.</summary>
    public class ParticleSystem : Behaviour, IFrameAdvance
    {
        public float duration = 1;
        private float playedFor;
        /// <summary>
        /// It always counts as stopped once duration has passed since it was enabled; there is no
        /// looping, whereas Unity's particle systems loop by default and keep playing.
        /// </summary>
        public bool isStopped { get { return playedFor >= duration; } }

        void OnEnable() { playedFor = 0; }
        void IFrameAdvance.Advance() { playedFor += Time.deltaTime; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string property) { return colors.TryGetValue(property, out var c) ? c : new Color(0, 0, 0, 0); }
        public void SetColor(string property, Color color) { colors[property] = color; }
        internal Material Copy()
        {
            var m = new Material { name = name + " (Instance)" };
            foreach (var pair in colors) m.colors[pair.Key] = pair.Value;
            return m;
        }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial = new Material();
        private Material instance;
        /// <summary>This renderer's own copy of the shared material.</summary>
        public Material material { get { return instance ?? (instance = sharedMaterial.Copy()); } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
    }
}
