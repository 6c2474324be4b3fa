/*
 * Covers this graphic's rect with a solid colour except for a rectangular hole over a target
 * RectTransform, and lets raycasts pass through only inside that hole. The target's bounds are
 * computed in this graphic's local space and cached; any change marks the graphic dirty so
 * OnPopulateMesh rebuilds a frame around the hole. Clicks on the solid area invoke whichever click
 * callbacks are set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HollowOutMask : MaskableGraphic, ICanvasRaycastFilter, IPointerClickHandler
{
    [SerializeField] private RectTransform _target;
    private Transform _cacheTrans;
    /// <summary>
    /// Hole corners in this graphic's local space; both at zero means no hole, and the default full
    /// quad is drawn.
    /// </summary>
    private Vector3 _targetMin = Vector3.zero;
    private Vector3 _targetMax = Vector3.zero;
    private bool _canRefresh = true;

    private Action _onClick;
    private Action<PointerEventData> _onClick1;

    public void SetTarget(RectTransform target)
    {
        _target = target;
        // Bounds are only recomputed while active; an inactive mask computes them in OnEnable.
        if (gameObject.activeInHierarchy)
        {
            _RefreshView();
        }
    }

    public void setClick(Action action)
    {
        _onClick = action;
    }

    public void setClick(Action<PointerEventData> action)
    {
        _onClick1 = action;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Must be assigned before _RefreshView, which measures the target relative to this
        // transform.
        _cacheTrans =GetComponent<RectTransform>();
        _RefreshView();
    }

    private void _SetTarget(Vector3 tarMin, Vector3 tarMax)
    {
        // Unchanged bounds skip SetAllDirty, avoiding a needless mesh rebuild.
        if (tarMin == _targetMin && tarMax == _targetMax)
        {
            return;
        }

        _targetMin = tarMin;
        _targetMax = tarMax;
        this.SetAllDirty();
    }

    private void _RefreshView()
    {
        if (null == _target)
        {
            _SetTarget(Vector3.zero, Vector3.zero);
            this.SetAllDirty();
            return;
        }

        var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_cacheTrans, _target);
        _SetTarget(bounds.min,bounds.max);
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        if (_targetMin == Vector3.zero && _targetMax == Vector3.zero)
        {
            base.OnPopulateMesh(vh);
            return;
        }

        vh.Clear();
        var vertex = UIVertex.simpleVert;
        vertex.color = color;

        var pivot = rectTransform.pivot;
        var rect = rectTransform.rect;
        float left = -pivot.x * rect.width;
        float bottom = -pivot.y * rect.height;
        float right = (1f - pivot.x) * rect.width;
        float top = (1f - pivot.y) * rect.height;

        // Vertices 0-3 are the outer rect clockwise from top-left; 4-7 are the hole corners in the
        // same order.
        vertex.position = new Vector3(left, top);
        vh.AddVert(vertex);
        vertex.position = new Vector3(right, top);
        vh.AddVert(vertex);
        vertex.position = new Vector3(right, bottom);
        vh.AddVert(vertex);
        vertex.position = new Vector3(left, bottom);
        vh.AddVert(vertex);

        vertex.position = new Vector3(_targetMin.x, _targetMax.y);
        vh.AddVert(vertex);
        vertex.position = new Vector3(_targetMax.x, _targetMax.y);
        vh.AddVert(vertex);
        vertex.position = new Vector3(_targetMax.x, _targetMin.y);
        vh.AddVert(vertex);
        vertex.position = new Vector3(_targetMin.x, _targetMin.y);
        vh.AddVert(vertex);

        // Each pair fills the strip between an outer edge and the matching hole edge (top, right,
        // bottom, left), so the hole itself gets no triangles.
        vh.AddTriangle(4, 0, 1);
        vh.AddTriangle(4, 1, 5);
        vh.AddTriangle(5, 1, 2);
        vh.AddTriangle(5, 2, 6);
        vh.AddTriangle(6, 2, 3);
        vh.AddTriangle(6, 3, 7);
        vh.AddTriangle(7, 3, 0);
        vh.AddTriangle(7, 0, 4);
    }

    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        if (null == _target)
        {
            return true;
        }

        // Returning false inside the target makes raycasts skip this graphic there, so input
        // reaches whatever lies beneath; with no target it blocks everywhere.
        return !RectTransformUtility.RectangleContainsScreenPoint(_target,screenPos,eventCamera);
    }

    public void SetColor(Color color)
    {
        this.color = color;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Both callbacks run when both are set, since each setClick overload replaces only its own
        // field.
        if (null != _onClick)
        {
            _onClick();
        }

        if (null != _onClick1)
        {
            _onClick1(eventData);
        }
    }
}
