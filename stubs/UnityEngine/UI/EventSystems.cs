// Stand-in for UnityEngine.EventSystems (engine): event data, the pointer handler interfaces, EventTrigger, and the
// event system's delivery of a click.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    // Receives every pointer event on its object; the game overrides the methods it wants.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Delivers a tap on go as the engine's input module does: pointer down to the nearest object
        // (go or a parent) that handles it, pointer up to that same object, then a click when the
        // nearest click handler is that object. Button and Toggle act on the click.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            PointerEventData data = new PointerEventData(null);
            GameObject press = Execute<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(go), h => h.OnPointerDown(data));
            GameObject clickHandler = HandlerOf<IPointerClickHandler>(go);
            if (press == null)
            {
                press = clickHandler;
            }
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press != null && press == clickHandler)
            {
                Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            }
        }

        // The first of go and its parents with an active, enabled component handling T.
        private static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> found = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return found;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T handler && (!(c is Behaviour b) || b.enabled))
                {
                    found.Add(handler);
                }
            }
            return found;
        }

        // Calls every handler on go, each in turn; an exception is logged and the rest still run.
        private static GameObject Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null)
            {
                return null;
            }
            foreach (T handler in Handlers<T>(go))
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return go;
        }
    }
}
