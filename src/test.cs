/*
 * Moves this object along a Bezier path through its start position and three cube positions, using
 * points computed once in Start. Movement runs only while m_bStart is true. After the last point,
 * the index resets to the first point and movement stops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class test : MonoBehaviour
{
    private BeizerClass BeizerC;
    private BezierPath bezierPath;
    Vector3 StartPos;

    public Transform Cube1;
    public Transform Cube2;
    public Transform Cube3;

    // Use this for initialization
    void Start () {
        StartPos = transform.position;
        bezierPath = new BezierPath();
        List<Vector3> Plist = new List<Vector3>();
        Plist.Add(StartPos);
        Plist.Add(Cube1.position);
        Plist.Add(Cube2.position);
        Plist.Add(Cube3.position);
        bezierPath.SetCurveCount(10);
        // The 0.25 argument and the curve count of 10 shape the points that GetDrawingPoints0
        // returns.
        bezierPath.Interpolate(Plist, 0.25f);

        drawingPoints = bezierPath.GetDrawingPoints0();
    }

    // Update is called once per frame
    float m_fTime = 0.0f;
    bool m_bStart = false;
    int m_nCount = 0;

    List<Vector3> drawingPoints;   
    void Update () {
        if(m_bStart)
        {
            m_fTime += Time.deltaTime;
            // Each step needs at least 0.01 s, so at 60 fps (about 0.0167 s per frame) the object
            // advances one point per frame.
            if(m_fTime >= 0.01f)
            {
                transform.position = drawingPoints[m_nCount];
                ++m_nCount;
                if (m_nCount >= drawingPoints.Count)
                {
                    m_nCount = 0;
                    m_bStart = false;
                }                
                m_fTime = 0.0f;
            }
        }
    }
}
