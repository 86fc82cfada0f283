// Stand-in for SmoothMoves.BoneAnimation (SmoothMoves bone animation, not available here).
// One clip plays at a time, on the GameObject's Animation component: 1 second, or looping when its name holds
// idle, walk, carry or work. A clip fires its user triggers when it starts and on every loop (each second).
// It brings a MeshRenderer, as the bone mesh it draws would (ActorAudio reads renderer.isVisible).
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    [RequireComponent(typeof(MeshRenderer))]
    public class BoneAnimation : MonoBehaviour
    {
        public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

        // The user-trigger tags of a clip, by clip name, as the animation data holds them (scene builders fill it).
        // A clip not listed fires SFX_Footstep (Walk*, Jog*), SFX_Pickup (Pickup*), SFX_Deposit (Deposit*) or its own name.
        public Dictionary<string, string[]> userTriggers = new Dictionary<string, string[]>();

        private UserTriggerDelegate _userTriggers;
        private string _loopingClip;
        private float _nextLoop;

        public bool isPlaying
        {
            get { return Clips.isPlaying; }
        }

        public bool IsPlaying(string name)
        {
            return Clips.IsPlaying(name);
        }

        // Blend weights and fades are not modelled: the clip last started plays alone.
        public void CrossFade(string animation, float fadeLength)
        {
            Begin(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Begin(animation);
        }

        public bool Play(string animation)
        {
            Begin(animation);
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void Blend(string animation, float targetWeight)
        {
        }

        public void Stop()
        {
            _loopingClip = null;
            Clips.Stop();
        }

        public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
        {
            _userTriggers += userTriggerDelegate;
        }

        private Animation Clips
        {
            get
            {
                Animation clips = GetComponent<Animation>();
                if (clips == null)
                {
                    clips = gameObject.AddComponent<Animation>();
                }
                return clips;
            }
        }

        // A clip already playing goes on; any other starts now and replaces the one playing.
        private void Begin(string clip)
        {
            if (Clips.IsPlaying(clip))
            {
                return;
            }
            string lower = clip.ToLowerInvariant();
            bool loops = lower.Contains("idle") || lower.Contains("walk") || lower.Contains("carry") || lower.Contains("work");
            Clips.PlayFor(clip, loops ? float.PositiveInfinity : 1f);
            _loopingClip = loops ? clip : null;
            _nextLoop = Time.time + 1f;
            FireUserTriggers(clip);
        }

        private void Update()
        {
            if (_loopingClip != null && Time.time >= _nextLoop && Clips.IsPlaying(_loopingClip))
            {
                _nextLoop += 1f;
                FireUserTriggers(_loopingClip);
            }
        }

        private void FireUserTriggers(string clip)
        {
            string[] tags;
            if (!userTriggers.TryGetValue(clip, out tags))
            {
                string lower = clip.ToLowerInvariant();
                string tag = clip;
                if (lower.StartsWith("walk") || lower.StartsWith("jog")) tag = "SFX_Footstep";
                else if (lower.StartsWith("pickup")) tag = "SFX_Pickup";
                else if (lower.StartsWith("deposit")) tag = "SFX_Deposit";
                tags = new string[] { tag };
            }
            foreach (string tag in tags)
            {
                if (_userTriggers != null)
                {
                    UserTriggerEvent triggerEvent = new UserTriggerEvent();
                    triggerEvent.tag = tag;
                    _userTriggers(triggerEvent);
                }
            }
        }
    }
}
