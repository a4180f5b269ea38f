/*
 * Logs the assigned MeshFilter's mesh data to the console, one element per entry, for each enabled
 * flag, when chosen from the component's context menu.
 */
using UnityEngine;

public class CLogMeshVertices : MonoBehaviour 
{
	public MeshFilter MF;
	
	public bool Vertices	= true;
	public bool Triangles	= false;
	public bool UV 			= false;

	void Awake () 
	{
		
	}

	[ContextMenu("Log Vertices")]
	private void PrintMeshVertices()
	{
		if (MF == null)
			return;

		if (Vertices)
		{
			Debug.Log("BEGIN \t- vertices");
			foreach(Vector3 v in MF.mesh.vertices)
			{
				Debug.Log(v);
			}
			Debug.Log("END\t \t- vertices");
		}

		if (Triangles)
		{
			Debug.Log("BEGIN \t- triangles");
			// Indices are logged one per line, and each consecutive group of three forms one
			// triangle.
			foreach(int v in MF.mesh.triangles)
			{
				Debug.Log(v);
			}
			Debug.Log("END\t \t- triangles");
		}

		if (UV)
		{
			Debug.Log("BEGIN \t- UV");
			foreach(Vector2 v in MF.mesh.uv)
			{
				Debug.Log(v);
			}
			Debug.Log("END\t \t- UV");
		}
	}
	
}
