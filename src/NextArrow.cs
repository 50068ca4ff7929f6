/*
 * Drives the arrow button that moves through story pages. On each paragraph update it is disabled
 * on the last page. On other pages it is enabled with a PingPong position tween that bobs it 6
 * units up and down, and the exit button is made unclickable. The resting position is captured on
 * the first show, so Hide can destroy the tween and put the arrow back.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextArrow : MonoBehaviour {

	public RectTransform buttonExit;

    private Vector3? orgPosition;

    private Button button;
    private Animator animator;

	// Use this for initialization
	void Awake () {
        button = GetComponent<Button>();
		button.interactable = false;
        animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Show()
    {
        UnityEngine.UI.TweenPos tween = GetComponent<UnityEngine.UI.TweenPos>();
        // An existing tween means the arrow is already bobbing, so no second tween is added.
        if (tween == null)
        {
            RectTransform r = GetComponent<RectTransform>();
            // Captured on the first show only. Later shows reuse it, and Hide restores the arrow
            // to this value.
            orgPosition = orgPosition ?? r.localPosition;
            UnityEngine.UI.TweenPos.Tween(gameObject, 0.48f,
                new Vector3(orgPosition.Value.x, orgPosition.Value.y, 0),
                new Vector3(orgPosition.Value.x, orgPosition.Value.y + 6f, 0),
                UnityEngine.UI.TweenMain.Style.PingPong,
                UnityEngine.UI.TweenMain.Method.EaseOut,
                null,
                UnityEngine.UI.CSpace.Anchored);
        }
        buttonExit.GetComponent<Image>().raycastTarget = false;
        buttonExit.GetComponent<Button>().interactable = false;
        button.interactable = true;
    }

    private void Hide()
    {
        button.interactable = false;
        UnityEngine.UI.TweenPos tween = GetComponent<UnityEngine.UI.TweenPos>();
        if (tween != null)
        {
            Destroy(tween);
        }
        if (orgPosition != null)
        {
            RectTransform r = GetComponent<RectTransform>();
            r.localPosition = orgPosition.Value;
        }
    }

    public void UpdateStoryModeParagraph(GameObject caller)
    {
        StoryModeController controller = caller.GetComponent<StoryModeController>();
        if (controller.isLastPage)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }
}
