/*
 * Shows the speaker of the story's active paragraph in a sibling Text component. The reset message
 * empties it. The update message copies the Speaker of the controller's active page, and callers
 * without a StoryModeController leave the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NamePlate : MonoBehaviour {

    private Text component_;

	// Use this for initialization
	void Start () {
        component_ = GetComponent<Text>();
    }

    /**
     * ネームクリア
     */
    public void ClearName()
    {
        component_.text = string.Empty;
    }

	public void ResetStoryModeParagraph(GameObject caller)
    {
        ClearName();
    }

    public void UpdateStoryModeParagraph(GameObject caller)
    {
        StoryModeController controller = caller.GetComponent<StoryModeController>();
        if (controller != null)
        {
            component_.text = controller.GetParagraph(controller.activePage).Speaker;
        }
    }
}
