// Stand-in for the Unity engine's UI: texts (with their mesh of one quad a character), images,
// buttons, mesh effects, and scene loading (logged only; no scene is loaded).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform; } }
    }

    /// <summary>A change of text is logged. Setting text rebuilds the mesh: one quad of four vertices a character (10 x 20
    /// units), left to right, a line down at each '\n'; then each BaseMeshEffect modifies it.</summary>
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public UIVertex[] vertices = new UIVertex[0];

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text != (value ?? "")) Debug.Log("Text " + name + ": " + value);
                m_Text = value ?? "";
                Rebuild();
            }
        }

        internal void Rebuild()
        {
            var quads = new List<UIVertex>();
            int column = 0, line = 0;
            foreach (char c in m_Text)
            {
                float x = column * 10, y = -line * 20;
                foreach (var p in new[] { new Vector3(x, y + 20, 0), new Vector3(x + 10, y + 20, 0), new Vector3(x + 10, y, 0), new Vector3(x, y, 0) })
                    quads.Add(new UIVertex { position = p });
                column++;
                if (c == '\n') { column = 0; line++; }
            }
            var helper = new VertexHelper(quads);
            foreach (var c in gameObject.components.ToArray())
                if (c is BaseMeshEffect effect && !effect.destroyed) effect.ModifyMesh(helper);
            vertices = helper.vertices.ToArray();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// In this stub SetNativeSize does nothing; Unity's Image resizes its RectTransform to the
        /// sprite's native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected void OnEnable()
        {
            // The stub rebuilds the Text mesh here at once, and only for a Text. Unity's
            // BaseMeshEffect instead marks the Graphic's vertices dirty, and the mesh is rebuilt
            // at the next canvas update.
            GetComponent<Text>()?.Rebuild();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>Four vertices a quad; the stream lists six a quad, as 0,1,2,2,3,0.</summary>
    public class VertexHelper
    {
        internal readonly List<UIVertex> vertices;
        internal VertexHelper(List<UIVertex> quads) { vertices = quads; }
        public int currentVertCount { get { return vertices.Count; } }
        public int currentIndexCount { get { return vertices.Count / 4 * 6; } }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int q = 0; q + 3 < vertices.Count; q += 4)
                foreach (int i in new[] { 0, 1, 2, 2, 3, 0 }) stream.Add(vertices[q + i]);
        }

        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.Log("LoadScene " + sceneName); }
    }
}
