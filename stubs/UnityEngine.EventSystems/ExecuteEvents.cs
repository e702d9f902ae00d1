// Stand-in for Unity UI's ExecuteEvents (UnityEngine.EventSystems): sends one event to the handler
// components of an object, or to the first object up its parents that has such a handler. Only
// enabled components of active objects receive events; an exception in a handler is logged and the
// other handlers still run, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if ((data as T) == null)
            {
                // In this stub, null data gives this ArgumentException; Unity calls data.GetType()
                // without a null check, so null data throws a NullReferenceException there.
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data?.GetType(), typeof(T)));
            }
            return data as T;
        }

        private static void Execute(IPointerEnterHandler handler, BaseEventData eventData)
        {
            handler.OnPointerEnter(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerExitHandler handler, BaseEventData eventData)
        {
            handler.OnPointerExit(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerDownHandler handler, BaseEventData eventData)
        {
            handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerUpHandler handler, BaseEventData eventData)
        {
            handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerClickHandler handler, BaseEventData eventData)
        {
            handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IInitializePotentialDragHandler handler, BaseEventData eventData)
        {
            handler.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IBeginDragHandler handler, BaseEventData eventData)
        {
            handler.OnBeginDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IDragHandler handler, BaseEventData eventData)
        {
            handler.OnDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IEndDragHandler handler, BaseEventData eventData)
        {
            handler.OnEndDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IDropHandler handler, BaseEventData eventData)
        {
            handler.OnDrop(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IScrollHandler handler, BaseEventData eventData)
        {
            handler.OnScroll(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(ISelectHandler handler, BaseEventData eventData)
        {
            handler.OnSelect(eventData);
        }

        private static void Execute(IDeselectHandler handler, BaseEventData eventData)
        {
            handler.OnDeselect(eventData);
        }

        private static void Execute(IMoveHandler handler, BaseEventData eventData)
        {
            handler.OnMove(ValidateEventData<AxisEventData>(eventData));
        }

        private static void Execute(ISubmitHandler handler, BaseEventData eventData)
        {
            handler.OnSubmit(eventData);
        }

        private static void Execute(ICancelHandler handler, BaseEventData eventData)
        {
            handler.OnCancel(eventData);
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = Execute;

        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = Execute;

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = Execute;

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = Execute;

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = Execute;

        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = Execute;

        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = Execute;

        public static EventFunction<IDragHandler> dragHandler { get; } = Execute;

        public static EventFunction<IEndDragHandler> endDragHandler { get; } = Execute;

        public static EventFunction<IDropHandler> dropHandler { get; } = Execute;

        public static EventFunction<IScrollHandler> scrollHandler { get; } = Execute;

        public static EventFunction<ISelectHandler> selectHandler { get; } = Execute;

        public static EventFunction<IDeselectHandler> deselectHandler { get; } = Execute;

        public static EventFunction<IMoveHandler> moveHandler { get; } = Execute;

        public static EventFunction<ISubmitHandler> submitHandler { get; } = Execute;

        /// <summary>
        /// This stub has no updateSelectedHandler, which Unity's ExecuteEvents provides for
        /// IUpdateSelectedHandler.
        /// </summary>
        public static EventFunction<ICancelHandler> cancelHandler { get; } = Execute;

        /// <summary>Whether the component takes events: an enabled Behaviour on an active object.</summary>
        private static bool ShouldSendToComponent<T>(Component component) where T : IEventSystemHandler
        {
            if (!(component is T))
            {
                return false;
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                return behaviour.isActiveAndEnabled;
            }
            // Here a component that is not a Behaviour takes events only on an active object;
            // Unity returns true for any such component.
            return component.gameObject != null && component.gameObject.activeInHierarchy;
        }

        private static void GetEventList<T>(GameObject go, List<IEventSystemHandler> results) where T : IEventSystemHandler
        {
            results.Clear();
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            // GetComponents, not GetComponent: asking a missing prefab's placeholder for a handler
            // must not add one.
            Component[] components = go.GetComponents<Component>();
            foreach (Component component in components)
            {
                if (component != null && ShouldSendToComponent<T>(component))
                {
                    results.Add((IEventSystemHandler)component);
                }
            }
        }

        /// <summary>Sends the event to every handler of T on the object. True if there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<IEventSystemHandler> handlers = new List<IEventSystemHandler>();
            GetEventList<T>(target, handlers);
            foreach (IEventSystemHandler h in handlers)
            {
                // A handler may disable or destroy the others: check again before each call.
                Component c = h as Component;
                // This recheck is the stub's own: Unity calls every handler it gathered, even one
                // that an earlier handler disabled or destroyed.
                if (c == null || !ShouldSendToComponent<T>(c))
                {
                    continue;
                }
                try
                {
                    functor((T)h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the first object from root up its parents that handles it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            Transform t = root != null ? root.transform : null;
            while (t != null)
            {
                GameObject go = t.gameObject;
                if (Execute(go, eventData, callbackFunction))
                {
                    return go;
                }
                t = t.parent;
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            List<IEventSystemHandler> handlers = new List<IEventSystemHandler>();
            GetEventList<T>(go, handlers);
            return handlers.Count != 0;
        }

        /// <summary>The first object from root up its parents that would handle the event.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            Transform t = root != null ? root.transform : null;
            while (t != null)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
                t = t.parent;
            }
            return null;
        }
    }
}
