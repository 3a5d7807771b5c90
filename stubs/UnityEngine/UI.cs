// Stand-in for Unity's UI (UnityEngine.UI, TMPro, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.Video): events, buttons, toggles, sliders, images and texts that keep their values
// (shared/DESIGN.md rule 10); nothing is drawn. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        /// <summary>
        /// Starts as null in this stub, while Unity's Text starts with an empty string.
        /// </summary>
        public string text;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        private float current;
        /// <summary>
        /// Changing minValue or maxValue here leaves the stored value as it is, while Unity's
        /// Slider clamps it again to the new range.
        /// </summary>
        public float minValue, maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    // What a scene wires to the pointer entering and leaving its object.
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent pointerEnter = new UnityEvent(), pointerExit = new UnityEvent();
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        private GameObject pointed;

        private void Awake() => current = this;

        /// <summary>
        /// True whenever the last MovePointer target was not null, while Unity asks whether the
        /// pointer is over a UI object its raycasts hit.
        /// </summary>
        public bool IsPointerOverGameObject() => pointed != null;

        // The pointer leaves the object it was over and enters the target (none: null).
        public void MovePointer(GameObject target)
        {
            pointed?.GetComponent<EventTrigger>()?.pointerExit.Invoke();
            pointed = target;
            pointed?.GetComponent<EventTrigger>()?.pointerEnter.Invoke();
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The scripts import this namespace and use none of it.
    public enum UserScope { Global, FriendsOnly }
}
