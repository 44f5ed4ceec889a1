using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        CLICK,
        MouseClick = CLICK,
        MouseDown,
        MouseUp,
        ENTER,
        OVER,
        EXIT
    }

    /// <summary>
    /// Global mouse settings.
    /// </summary>
    public class MouseEventProccessor
    {
        private static MouseEventProccessor instance;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MouseEventProccessor();
                }
                return instance;
            }
        }

        /// <summary>
        /// When on, ENTER, OVER and EXIT events are raised too.
        /// </summary>
        public bool captureMouseMouveEvents;
    }

    /// <summary>
    /// Turns Unity's mouse messages on its object into MouseEvent calls.
    /// </summary>
    public abstract class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        /// <summary>
        /// What the events are raised with.
        /// </summary>
        protected abstract T Target { get; }

        protected void OnMouseDown()
        {
            Raise(MouseEventType.MouseDown);
        }

        protected void OnMouseUp()
        {
            Raise(MouseEventType.MouseUp);
        }

        protected void OnMouseUpAsButton()
        {
            Raise(MouseEventType.CLICK);
        }

        protected void OnMouseEnter()
        {
            RaiseMove(MouseEventType.ENTER);
        }

        protected void OnMouseOver()
        {
            RaiseMove(MouseEventType.OVER);
        }

        protected void OnMouseExit()
        {
            RaiseMove(MouseEventType.EXIT);
        }

        private void RaiseMove(MouseEventType type)
        {
            if (MouseEventProccessor.Instance.captureMouseMouveEvents)
            {
                Raise(type);
            }
        }

        private void Raise(MouseEventType type)
        {
            MouseEvent?.Invoke(Target, type);
        }
    }

    /// <summary>
    /// Mouse events with its GameObject as target.
    /// </summary>
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject Target => gameObject;
    }

    /// <summary>
    /// Mouse events with the ObjectSequence on its object as target.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
        protected override ObjectSequence Target => GetComponent<ObjectSequence>();
    }
}
