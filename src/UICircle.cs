/*
 * Draws a filled disc or a ring as a strip of quads around the pivot of a RectTransform, whose
 * radius grows with sizeFactor. OnPopulateMesh computes the radii, walks the angle in steps of
 * 360/segments up to fillPercent of the circle, and emits one quad per step through SetVbo.
 * FixedUpdate rebuilds the mesh whenever sizeFactor has changed, so code that only writes
 * sizeFactor, such as a tween, still gets a redraw.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICircle : Graphic {

    [SerializeField] Texture m_Texture;
    /// <summary>
    /// When set, this rect's size and pivot drive the geometry instead of this object's own
    /// RectTransform.
    /// </summary>
    [SerializeField] RectTransform _targetRect;

    [Range(0, 1)]
    public float startSizePercent = 0.05f;
    public bool fill = true;
    public int thikness = 5;

    [Range(0, 360)]
    public int segments = 360;
    [Range(0, 100)]
    public int fillPercent;


    public float _sizeFactor;
    public float sizeFactor {
        get { return _sizeFactor; }
        set { _sizeFactor = value; }
    }

    #region circleMethods
    /// <summary>
    /// Falls back to Unity's white texture when none is assigned, so the vertex color alone shows.
    /// </summary>
    public override Texture mainTexture {
        get {
            return m_Texture == null ? s_WhiteTexture : m_Texture;
        }
    }

    public Texture texture {
        get {
            return m_Texture;
        }
        set {
            if (m_Texture == value)
                return;

            m_Texture = value;
            SetVerticesDirty();
            SetMaterialDirty();
        }
    }

    /// <summary>
    /// Last sizeFactor the mesh was rebuilt for, compared each FixedUpdate.
    /// </summary>
    float _prevSizeFactor;

    void FixedUpdate()
    {
        if(_prevSizeFactor != sizeFactor)
        {
            SetVerticesDirty();
            SetMaterialDirty();

            _prevSizeFactor = sizeFactor;
        }
    }
    
    protected UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs) {

        // The array is fixed at four entries, so callers must pass at most four vertices and at
        // least as many uvs as vertices.
        UIVertex[] vbo = new UIVertex[4];
        for (int i = 0; i < vertices.Length; i++) {
            var vert = UIVertex.simpleVert;
            vert.color = color;
            vert.position = vertices[i];
            vert.uv0 = uvs[i];
            vbo[i] = vert;
        }
        return vbo;
    }

    protected override void OnPopulateMesh(Mesh toFill) {

        RectTransform t;

        if (_targetRect != null)
            t = _targetRect;
        else
            t = rectTransform;

        // Radius from the pivot to the rect's left edge; it is negative for any pivot x above
        // zero, which mirrors every point through the center but still traces a full circle.
        var outer = -t.pivot.x * t.rect.width;
        // The inner radius is measured from the unscaled edge, so the ring's inner edge does not
        // follow sizeFactor.
        var inner = -t.pivot.x * t.rect.width + thikness;
        // Example: width 200, pivot 0.5 and startSizePercent 0.05 give outer -100 and
        // ringStartSize -2000, so sizeFactor 1 gives radius -2000 and sizeFactor 0 collapses it to
        // a point.
        var ringStartSize = 1 / startSizePercent * outer;
        outer = ringStartSize * sizeFactor;

        toFill.Clear();
        var vh = new VertexHelper(toFill);

        Vector2 prevX = Vector2.zero;
        Vector2 prevY = Vector2.zero;

        Vector2 uv0 = new Vector2(0, 0);
        Vector2 uv1 = new Vector2(0, 1);
        Vector2 uv2 = new Vector2(1, 1);
        Vector2 uv3 = new Vector2(1, 0);

        Vector2 pos0;
        Vector2 pos1;
        Vector2 pos2;
        Vector2 pos3;

        var fillPoints = fillPercent / 100f;
        var splitAngle = 360f / segments;

        // With segments 360 and fillPercent 100, vCount is 361 and angles run 0 to 360 degrees;
        // fillPercent 0 gives no quads.
        for (int i = 0, vCount = (int)((segments + 1) * fillPoints); i < vCount; i++) {

            float rad = Mathf.Deg2Rad * (i * splitAngle);

            float c = Mathf.Cos(rad);
            float s = Mathf.Sin(rad);

            uv0 = new Vector2(0, 1);
            uv1 = new Vector2(1, 1);
            uv2 = new Vector2(1, 0);
            uv3 = new Vector2(0, 0);

            // The first quad starts from prevX at the center, so it degenerates into a wedge.
            pos0 = prevX;
            pos1 = new Vector2(outer * c, outer * s);

            // When filled, the inner corners sit at the center, so each quad becomes a pie slice.
            if (fill) {
                pos2 = Vector2.zero;
                pos3 = Vector2.zero;
            } else {
                pos2 = new Vector2((inner) * c, (inner) * s);
                pos3 = prevY;
            }

            prevX = pos1;
            prevY = pos2;

            vh.AddUIVertexQuad(SetVbo(new[] { pos0, pos1, pos2, pos3 }, new[] { uv0, uv1, uv2, uv3 }));
        }

        // Each quad adds four vertices, so the mesh is written only if at least one quad was
        // built.
        if (vh.currentVertCount > 3)
            vh.FillMesh(toFill);
    }
    #endregion
}
