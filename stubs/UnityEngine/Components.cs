// Stand-ins for Unity's components that hold values only: Camera, renderers, Animator, audio.
// No drawing, no sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled Camera on an active object tagged MainCamera.
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// Every camera is treated here as orthographic, whatever orthographic holds, and its
        /// rotation is ignored; Unity maps the point through a perspective projection, using p.z as
        /// depth, when the camera is not orthographic.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] public string state = "";

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] public AudioClip lastPlayed;

        public void Play() { isPlaying = clip != null; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => lastPlayed = c;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        public List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string value = "";

        // Every change is printed, with the object's name.
        public string text
        {
            get => value;
            set
            {
                if (value == this.value) return;
                this.value = value;
                if (gameObject.live) Engine.Print("text " + name + ": " + value);
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

        // A result for each active UI element whose screen rectangle, given by the host, holds the point.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Results come in the order the host registered the rectangles; Unity sorts them front
            // to back.
            foreach (var r in Engine.screenRects) if (!r.Key.destroyed && r.Key.activeInHierarchy && r.Value.Contains(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = r.Key });
        }
    }
}
