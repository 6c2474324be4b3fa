// Stand-in for Unity's UI (UnityEngine.UI, .EventSystems, .Events): texts, images, buttons, toggles, sliders and input fields that keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter { }

	public static class RectTransformUtility
	{
		// 目标矩形的四角换到 root 的局部空间
		public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
		{
			RectTransform rt = child as RectTransform;
			Rect r = rt.rect;
			Bounds b = new Bounds(root.InverseTransformPoint(child.TransformPoint(new Vector3(r.xMin, r.yMin))), Vector3.zero);
			b.Encapsulate(root.InverseTransformPoint(child.TransformPoint(new Vector3(r.xMax, r.yMax))));
			b.Encapsulate(root.InverseTransformPoint(child.TransformPoint(new Vector3(r.xMin, r.yMax))));
			b.Encapsulate(root.InverseTransformPoint(child.TransformPoint(new Vector3(r.xMax, r.yMin))));
			return b;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			// The camera is ignored and the screen point is used as it stands. Unity maps the
			// point through cam unless cam is null.
			return rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
		public static UIVertex simpleVert { get { return new UIVertex { color = Color.white }; } }
	}

	// 网格只记下顶点和三角形
	public class VertexHelper
	{
		internal readonly List<UIVertex> verts = new List<UIVertex>();
		internal readonly List<int> indices = new List<int>();
		public void Clear() { verts.Clear(); indices.Clear(); }
		public void AddVert(UIVertex v) { verts.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// The mesh is built at once into a VertexHelper that is then dropped. Unity only marks the
		/// graphic dirty and rebuilds it later, before rendering.
		/// </summary>
		public void SetAllDirty() { if (isActiveAndEnabled) OnPopulateMesh(new VertexHelper()); }
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform.rect;
			vh.Clear();
			UIVertex v = UIVertex.simpleVert;
			v.color = color;
			v.position = new Vector3(r.xMin, r.yMin); vh.AddVert(v);
			v.position = new Vector3(r.xMin, r.yMax); vh.AddVert(v);
			v.position = new Vector3(r.xMax, r.yMax); vh.AddVert(v);
			v.position = new Vector3(r.xMax, r.yMin); vh.AddVert(v);
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		bool isOn_;
		public bool isOn { get { return isOn_; } set { isOn_ = value; } }
	}

	public class Slider : Selectable
	{
		public float minValue = 0f, maxValue = 1f;
		float value_;
		public float value { get { return value_; } set { value_ = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class InputField : Selectable
	{
		string text_ = "";
		public string text { get { return text_; } set { text_ = value ?? ""; } }
	}
}
