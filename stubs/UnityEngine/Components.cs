// Stands in for the Unity engine's built-in components (Camera, Animator, Collider2D, renderers,
// Canvas) and for UnityEngine.UI, .Events and .EventSystems: only what the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unlike Unity's Camera.main, which returns the first enabled camera tagged MainCamera,
        /// this checks only that the object is active in the hierarchy and ignores enabled.
        /// </summary>
        public static Camera main => StandIn.components.OfType<Camera>().FirstOrDefault(c => c && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The box, centred on the object.</summary>
        public Vector2 size = new Vector2(1, 1);
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        /// <summary>
        /// Empty in this stub; Unity's TrailRenderer.Clear removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        /// <summary>Paths of child objects that the clip shows while it plays.</summary>
        public string[] show = new string[0];
        readonly List<AnimationEvent> added = new List<AnimationEvent>();

        public AnimationEvent[] events => added.ToArray();

        public void AddEvent(AnimationEvent evt) => added.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        AnimationClip clip;
        float clipTime;

        public void Play(string stateName)
        {
            Stop();
            clip = runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogError("Animator has no state " + stateName);
                return;
            }
            clipTime = 0;
            Show(true);
        }

        void Show(bool value)
        {
            foreach (var path in clip.show) transform.Find(path)?.gameObject.SetActive(value);
        }

        internal void Stop()
        {
            if (clip != null) Show(false);
            clip = null;
        }

        internal void Advance(float deltaTime)
        {
            if (clip == null) return;
            float before = clipTime;
            clipTime += deltaTime;
            foreach (var evt in clip.events)
            {
                if (evt.time > before && evt.time <= clipTime) StandIn.SendAll(gameObject, evt.functionName);
            }
            if (clip != null && clipTime >= clip.length) Stop();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field here. Unity's Slider.value clamps to the slider's minimum and maximum and
        /// invokes onValueChanged when the value changes.
        /// </summary>
        public float value;
    }
}
