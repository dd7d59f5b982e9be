// Stand-in for the Unity engine: GUI textures and texts placed on the screen, cameras, labels and
// the mouse events the engine sends to GUI elements. Nothing is drawn; the state is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class GUIElement : Behaviour
    {
        static GUIElement hovered, pressed;

        public abstract Rect GetScreenRect();
        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }

        internal static void ResetMouse() { hovered = null; pressed = null; }

        /// <summary>Enter, exit and down go to the topmost element under the mouse; drag and up to the one pressed.</summary>
        internal static void SendMouseEvents()
        {
            // Only enabled GUI elements are tested here, and colliders get no mouse events.
            // OnMouseOver and OnMouseUpAsButton are never sent, unlike Unity, which sends
            // OnMouseOver each frame the mouse rests on an element or collider and
            // OnMouseUpAsButton on a release over the one pressed.
            List<GUIElement> elements = Scene.Active().SelectMany(g => g.components).OfType<GUIElement>()
                .Where(e => e.enabled && e.HitTest(Input.mousePosition)).ToList();
            GUIElement top = null;
            foreach (GUIElement element in elements)
                if (top == null || element.transform.position.z >= top.transform.position.z) top = element;
            if (!ReferenceEquals(top, hovered))
            {
                if (hovered) Scene.Send(hovered.gameObject, "OnMouseExit", null, false, false);
                hovered = top;
                if (top != null) Scene.Send(top.gameObject, "OnMouseEnter", null, false, false);
            }
            if (Input.GetMouseButtonDown(0) && top != null)
            {
                pressed = top;
                Scene.Send(top.gameObject, "OnMouseDown", null, false, false);
            }
            else if (Input.GetMouseButton(0) && pressed) Scene.Send(pressed.gameObject, "OnMouseDrag", null, false, false);
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                Scene.Send(pressed.gameObject, "OnMouseUp", null, false, false);
                pressed = null;
            }
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        public override Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x,
                p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
                s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
        public Color color = Color.white;

        /// <summary>
        /// Plain monospaced pixel-correct text: a character is half the font size wide, a line the font
        /// size high; the transform's scale plays no part.
        /// </summary>
        public override Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            float size = fontSize == 0 ? 16 : fontSize;
            float charWidth = size / 2, lineHeight = size;
            string[] lines = (text ?? "").Split('\n');
            float width = lines.Max(l => l.Length) * charWidth, height = lines.Length * lineHeight;
            float left = p.x * Screen.width + pixelOffset.x, top = p.y * Screen.height + pixelOffset.y;
            return new Rect(left, top - height, width, height);
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return Scene.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3((position.x * rect.width + rect.x) * Screen.width, (position.y * rect.height + rect.y) * Screen.height, position.z);
        }
    }

    public class AudioListener : Behaviour { }

    public static class GUI
    {
        /// <summary>
        /// The position is ignored and only the text is added to Host.Labels, whereas Unity draws
        /// the label inside that rectangle.
        /// </summary>
        public static void Label(Rect position, string text) { Host.Labels.Add(text); }
    }
}
