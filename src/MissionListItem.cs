using UnityEngine;

/// <summary>
/// RemoveContents finds rows by this component, so the row template must carry it.
/// </summary>
public class MissionListItem : MonoBehaviour
{
	public MissionListItem ()
	{
	}
	
	//-------------------------------
	// ãããã£ãã¯
	//-------------------------------
	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}
}
