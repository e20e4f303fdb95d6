// Stand-in for UnityEngine.UI and the UI event system (Unity is not available here). Graphics hold
// their fields and nothing is drawn. RectTransforms of a screen-space canvas have screen-pixel
// rectangles. The event system: a left click (button down and up) over an active, interactable
// Button's rectangle invokes its onClick; the topmost such button (the last one drawn) takes it,
// after asking the ICanvasRaycastFilter components on it; the input field clicked last takes the
// typed characters. Of the layout engine only grid layout groups place their children. Written from
// Unity's documented behaviour for this project.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour {}

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic {}

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }
        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable && isActiveAndEnabled; }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent {}

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> {}

        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Scrollbar : Selectable {}

    public abstract class LayoutGroup : UIBehaviour {}

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio = 1f;
    }

    /// <summary>The part of Unity's EventSystem that turns mouse clicks into Button clicks, and
    /// typed characters into the text of the input field last clicked; it also lays out the
    /// children of grid layout groups.</summary>
    public static class EventSystem
    {
        static Button s_Pressed;
        static InputField s_Focused;

        /// <summary>The children in cells of cellSize, row by row from the group's top left corner.</summary>
        static void Layout_Grids()
        {
            foreach (var grid in Engine.Active_Components<GridLayoutGroup>())
            {
                if (!(grid.transform is RectTransform rect)) continue;
                var area = rect.Screen_Rect();
                int columns = Mathf.Max(1, Mathf.FloorToInt(area.width / grid.cellSize.x));
                int index = 0;
                foreach (Transform child in grid.transform)
                {
                    if (!child.gameObject.activeSelf || !(child is RectTransform cell)) continue;
                    cell.sizeDelta = grid.cellSize;
                    cell.position = new Vector3(area.xMin + grid.cellSize.x * (index % columns + 0.5f),
                                                area.yMax - grid.cellSize.y * (index / columns + 0.5f), cell.position.z);
                    index++;
                }
            }
        }

        static InputField Input_Field_At(Vector2 point)
        {
            InputField topmost = null;
            foreach (var go in Engine.All_Loaded_GameObjects())
            {
                var field = go.activeInHierarchy ? go.GetComponent<InputField>() : null;
                if (field != null && field.IsInteractable() && go.transform is RectTransform rect && rect.Screen_Rect().Contains(point)) topmost = field;
            }
            return topmost;
        }

        internal static Button Button_At(Vector2 point)
        {
            Button topmost = null;
            foreach (var go in Engine.All_Loaded_GameObjects())
            {
                if (!go.activeInHierarchy) continue;
                var button = go.GetComponent<Button>();
                if (button == null || !button.IsInteractable() || !(go.transform is RectTransform rect)) continue;
                if (!rect.Screen_Rect().Contains(point)) continue;
                if (go.GetComponents<ICanvasRaycastFilter>().All(f => !(f is Behaviour b) || !b.isActiveAndEnabled || f.IsRaycastLocationValid(point, null)))
                {
                    topmost = button;
                }
            }
            return topmost;
        }

        internal static void Process()
        {
            Layout_Grids();
            Vector2 point = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                s_Pressed = Button_At(point);
                s_Focused = Input_Field_At(point);
            }
            if (s_Focused != null && s_Focused.IsInteractable())
            {
                string text = s_Focused.text;
                foreach (char typed in Input.inputString)
                {
                    text = typed == '\b' ? text.Substring(0, System.Math.Max(0, text.Length - 1)) : text + typed;
                }
                if (text != s_Focused.text) s_Focused.text = text;
            }
            if (Input.GetMouseButtonUp(0))
            {
                var pressed = s_Pressed;
                s_Pressed = null;
                if (pressed != null && pressed == Button_At(point))
                {
                    try { pressed.onClick.Invoke(); }
                    catch (System.Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
                }
            }
        }
    }
}
