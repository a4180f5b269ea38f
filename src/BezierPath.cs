using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A smooth path through given points, made of cubic Bezier curves (one between each pair of
/// points). Interpolate builds the curves; GetDrawingPoints0 samples them, SetCurveCount points per
/// curve, for the flights that step one point at a time (battle_MoveBomb, RuneBoxControl).
/// </summary>
public class BezierPath
{
	private int m_nCurveCount = 10;								// 커브 하나당 찍을 점의 수
	private List<Vector3> m_ControlPoints = new List<Vector3>();	// 커브마다 4개 (시작, 제어1, 제어2, 끝)

	public void SetCurveCount(int nCount)
	{
		m_nCurveCount = Mathf.Max(1, nCount);
	}

	/// <summary>
	/// Each point's tangent is the line from the point before it to the point after it, scaled;
	/// the end points use their one neighbour. Fewer than two points give an empty path.
	/// </summary>
	public void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		m_ControlPoints.Clear();
		if(segmentPoints.Count < 2)
		{
			return;
		}

		for(int i = 0; i < segmentPoints.Count - 1; i++)
		{
			Vector3 p0 = segmentPoints[i];
			Vector3 p1 = segmentPoints[i + 1];
			Vector3 prev = i > 0 ? segmentPoints[i - 1] : p0;
			Vector3 next = i + 2 < segmentPoints.Count ? segmentPoints[i + 2] : p1;

			Vector3 tangent0 = (p1 - prev) * scale;
			Vector3 tangent1 = (next - p0) * scale;

			m_ControlPoints.Add(p0);
			m_ControlPoints.Add(p0 + tangent0);
			m_ControlPoints.Add(p1 - tangent1);
			m_ControlPoints.Add(p1);
		}
	}

	/// <summary>
	/// Every curve sampled at SetCurveCount even steps, then the last point: the first point is
	/// the path's start and the last its end.
	/// </summary>
	public List<Vector3> GetDrawingPoints0()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		int nCurves = m_ControlPoints.Count / 4;
		for(int curve = 0; curve < nCurves; curve++)
		{
			for(int j = 0; j < m_nCurveCount; j++)
			{
				float t = j / (float)m_nCurveCount;
				drawingPoints.Add(CalculateBezierPoint(curve, t));
			}
		}
		if(nCurves > 0)
		{
			drawingPoints.Add(m_ControlPoints[m_ControlPoints.Count - 1]);
		}
		return drawingPoints;
	}

	private Vector3 CalculateBezierPoint(int curve, float t)
	{
		int n = curve * 4;
		float u = 1f - t;
		return m_ControlPoints[n] * (u * u * u)
			+ m_ControlPoints[n + 1] * (3f * u * u * t)
			+ m_ControlPoints[n + 2] * (3f * u * t * t)
			+ m_ControlPoints[n + 3] * (t * t * t);
	}
}
