// A stand-in for Unity's engine: an animator that plays clips by trigger, sends their events and
// switches colliders. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float floatParameter;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// Host: a collider's enabled, animated: at time, the collider of the child at path ("" for
        /// the animator's own object) is switched on or off.
        /// </summary>
        public List<(float time, string path, bool on)> colliderSwitches = new List<(float, string, bool)>();
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Host: the clip each trigger plays; the entry clip under "".
        /// </summary>
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        AnimationClip playing;
        double playEnd;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.GetValueOrDefault(name);
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        /// <summary>
        /// Sets the trigger and plays the clip registered for it, with its events and switches.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (!clips.TryGetValue(name, out playing))
            {
                return;
            }
            Engine.Unschedule(this);
            playEnd = Engine.time + playing.length;
            foreach (AnimationEvent animationEvent in playing.events)
            {
                Engine.Schedule(this, animationEvent.time, () => Engine.SendToObject(gameObject, animationEvent.functionName, animationEvent.floatParameter));
            }
            foreach (var colliderSwitch in playing.colliderSwitches)
            {
                Transform part = colliderSwitch.path == "" ? transform : transform.Find(colliderSwitch.path);
                Engine.Schedule(this, colliderSwitch.time, () => part.GetComponent<Collider2D>().enabled = colliderSwitch.on);
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = playing != null && Engine.time < playEnd ? playing : clips.GetValueOrDefault("");
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }
}
