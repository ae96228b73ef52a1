// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not available here): the current event system and UI taps.
// It lays out no UI: the pointer is over UI during a tap (Click) or while an active, enabled raycast-target graphic is
// stretched over the whole screen, as a popup's background is; other graphics take no press (they are pressed with Click).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        // The object whose tap is being handled, null outside Click.
        [NonSerialized] GameObject pressed;

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (ReferenceEquals(current, this)) current = null; }

        public bool IsPointerOverGameObject() => pressed != null || ScreenCovered();
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject()) raycastResults.Add(new RaycastResult());
        }

        static bool ScreenCovered()
        {
            foreach (Graphic g in FindObjectsOfType<Graphic>())
                if (g.isActiveAndEnabled && g.raycastTarget && g.transform is RectTransform r && r.anchorMin.Equals(Vector2.zero) && r.anchorMax.Equals(Vector2.one))
                    return true;
            return false;
        }

        // Stand-in extra: a tap on UI object go (down, up, click handlers, then its Button's onClick).
        public bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            pressed = go;
            try
            {
                var data = new PointerEventData(this) { position = Input.mousePosition };
                Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                for (Transform t = go.transform; t != null; t = t.parent)
                {
                    Button b = t.GetComponent<Button>();
                    if (b == null) continue;
                    if (b.isActiveAndEnabled && b.interactable) Call(() => b.onClick.Invoke());
                    break;
                }
            }
            finally { pressed = null; }
            return true;
        }

        // Sends to every live handler on the first object up the parent chain (go first) that has one.
        static void Send<T>(GameObject go, Action<T> send) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var live = new List<T>();
                foreach (T h in t.GetComponents<T>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) live.Add(h);
                if (live.Count == 0) continue;
                foreach (T h in live) Call(() => send(h));
                return;
            }
        }

        static void Call(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
