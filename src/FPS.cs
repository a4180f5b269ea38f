using UnityEngine;

public class FPS : MonoBehaviour
{
    float m_fps;
    public UILabel fpstext;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_fps = 1 / Time.deltaTime;
        fpstext.text = m_fps.ToString();
	}
}
