/*
 * Finds the scene's Tutorial component on first access and reports tutorial progress from the
 * stored tutorial state.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	protected static Tutorial instance_;
	
	public static Tutorial Instance
	{
		get
		{
			// The search runs only while no instance is cached. If none exists, an error is logged
			// and null is returned.
			if(instance_ == null)
			{
				instance_ = (Tutorial)FindObjectOfType(typeof(Tutorial));
				if (instance_ == null)
				{
					Debug.LogError("Tutorial Not Found.");
				}
			}
			return(instance_);
		}
	}
	
	public bool PreFirstStory()
	{
		TurorialState state = Helper.StoredTurorialState;
		return(string.IsNullOrEmpty(state.progress));
	}
	
	public bool EndFirstFishing()
	{
		TurorialState state = Helper.StoredTurorialState;
		return(state.progress.Equals("EndFirstFishing"));
	}
}
