/*
 * Axis-aligned rectangle stored by its four edges, not by position and size as Unity's Rect is.
 * Width, height and center are worked out from the edges on each read. Because it is a struct, a
 * copy is made on each assignment, so setting a property on a copy does not change the original.
 * ConvertToFRect makes one from a Rect, and equality compares all four edges.
 */
using System;
using UnityEngine;
public struct FRect
{
	private float m_XMin;
	private float m_YMin;
	private float m_XMax;
	private float m_YMax;

	public FRect(float left, float top, float right, float bottom)
	{
		m_XMin = left;
		m_YMin = top;
		m_XMax = right;
		m_YMax = bottom;
	}

	public FRect(FRect source)
	{
		m_XMin = source.m_XMin;
		m_YMin = source.m_YMin;
		m_XMax = source.m_XMax;
		m_YMax = source.m_YMax;
	}

	/// <summary>
	/// Setting center moves the rectangle without resizing it: edges (0,0,10,4) with center set to
	/// (20,20) become (15,18,25,22).
	/// </summary>
	public Vector2 center
	{
		get
		{
			return new Vector2(m_XMin + width / 2f, m_YMin + height / 2f);
		}
		set
		{
			float width = this.width;
			float height = this.height;
			this.m_XMin = value.x - width / 2f;
			this.m_YMin = value.y - height / 2f;
			this.m_XMax = this.m_XMin + width;
			this.m_YMax = this.m_YMin + height;
		}
	}

	/// <summary>
	/// Nothing keeps the edges in order, so width or height comes out negative when a max edge is
	/// set below its min edge.
	/// </summary>
	public float width { get { return m_XMax - m_XMin; } }
	public float height { get { return m_YMax - m_YMin; } }
	public float xMin { get { return m_XMin; } set { m_XMin = value; } }
	public float yMin { get { return m_YMin; } set { m_YMin = value; } }
	public float xMax { get { return m_XMax; } set { m_XMax = value; } }
	public float yMax { get { return m_YMax; } set { m_YMax = value; } }

	public static FRect ConvertToFRect(Rect rect)
	{
		return new FRect(rect.xMin, rect.yMin, rect.xMax, rect.yMax);
	}

	public void Set(float left, float top, float right, float bottom)
	{
		m_XMin = left;
		m_YMin = top;
		m_XMax = right;
		m_YMax = bottom;
	}

	public override string ToString() { return String.Format("(left:{0:F2}, top:{1:F2}, right:{2:F2}, bottom:{3:F2})", m_XMin, m_YMin, m_XMax, m_YMax); }
	public string ToString(string format) { return String.Format("(left:{0}, top:{1}, right:{2}, bottom:{3})", m_XMin.ToString(format), m_YMin.ToString(format), m_XMax.ToString(format), m_YMax.ToString(format)); }

	// Returns true if /point/ is inside the rectangle.
	public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
	/// <summary>
	/// Uses the same half-open test as the Vector2 overload, and z is ignored: (0,0,10,10) contains
	/// (0,0,99) but not (10,5,0).
	/// </summary>
	public bool Contains(Vector3 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;}

	public override int GetHashCode() { return m_XMin.GetHashCode() ^ (m_XMax.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_YMax.GetHashCode() >> 1); }

	public override bool Equals(object other)
	{
		if (!(other is FRect)) return false;

		// float.Equals treats NaN as equal to NaN, while the == operator below uses the float
		// operator, for which NaN never equals itself.
		return this.xMin.Equals(((FRect)other).xMin) && this.yMin.Equals(((FRect)other).yMin) && this.xMax.Equals(((FRect)other).xMax) && this.yMax.Equals(((FRect)other).yMax);
	}

	public static bool operator !=(FRect lhs, FRect rhs)
	{
        return ((lhs.xMin != rhs.xMin) || (lhs.yMin != rhs.yMin) || (lhs.xMax != rhs.xMax) || (lhs.yMax != rhs.yMax));
    }

    public static bool operator ==(FRect lhs, FRect rhs)
    {
        return ((lhs.xMin == rhs.xMin) && (lhs.yMin == rhs.yMin) && (lhs.xMax == rhs.xMax) && (lhs.yMax == rhs.yMax));
    }
}
