// Stands in for UI Extensions' UILineRenderer: a UI graphic drawing a polyline through m_points (local units).
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] m_points = new Vector2[2];
        public float LineThickness = 2f;

        /// <summary>The quad corners built by the last SetAllDirty: four per segment.</summary>
        [NonSerialized] public Vector2[] vertices = new Vector2[0];

        public Vector2[] Points { get { return m_points; } set { m_points = value; SetAllDirty(); } }

        /// <summary>Rebuilds the line's geometry from the current points and thickness.</summary>
        public void SetAllDirty()
        {
            int segments = m_points == null ? 0 : Mathf.Max(0, m_points.Length - 1);
            Vector2[] v = new Vector2[segments * 4];
            for (int i = 0; i < segments; i++)
            {
                Vector2 a = m_points[i], b = m_points[i + 1];
                Vector2 d = b - a;
                Vector2 n = d.sqrMagnitude > 1e-12f ? new Vector2(-d.y, d.x).normalized * (LineThickness * 0.5f) : Vector2.zero;
                v[i * 4] = a - n; v[i * 4 + 1] = a + n; v[i * 4 + 2] = b + n; v[i * 4 + 3] = b - n;
            }
            vertices = v;
        }
    }
}
