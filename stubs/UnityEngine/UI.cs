// Stand-in for Unity's UI (UnityEngine.UI, .EventSystems, .Events): texts, images, buttons, toggles, sliders and input fields that keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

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
			return rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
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
		public Vector2 position;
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
		public int currentVertCount { get { return verts.Count; } }
		public void Clear() { verts.Clear(); indices.Clear(); }
		public void AddVert(UIVertex v) { verts.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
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
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic { }

	public class Shadow : MonoBehaviour { }
	public class Outline : Shadow { }
	public class Mask : MonoBehaviour { }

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
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool isOn_;
		public bool isOn { get { return isOn_; } set { if (isOn_ == value) return; isOn_ = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		float value_;
		public float value { get { return value_; } set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == value_) return; value_ = v; onValueChanged.Invoke(v); } }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		string text_ = "";
		public string text { get { return text_; } set { text_ = value ?? ""; onValueChanged.Invoke(text_); } }
	}
}
