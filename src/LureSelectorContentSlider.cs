using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

/// <summary>
/// Horizontal pager of lure pages. It builds pages from template, snaps to a page after a drag or
/// flick, and animates moves through an FSM timer.
/// </summary>
public class LureSelectorContentSlider : MonoBehaviour {
	/// <summary>
	/// Pages come from MAX_LURE / LURE_PER_PAGE with integer division, so 8/4 gives 2. Every id
	/// from 1 to MAX_LURE needs an entry in lureImageDic.
	/// </summary>
	private const int MAX_LURE = 8;
	private const int LURE_PER_PAGE = 4;
	/// <summary>
	/// Seconds to move one page width; longer moves scale proportionally. FLICK_THRESHOLD is the
	/// longest drag, in seconds, that still counts as a flick.
	/// </summary>
	private const float AUTOMOVE_DURATION = 0.24f;
	private const float FLICK_THRESHOLD = 0.24f;
	
    public GameObject template;
    public RectTransform prevPageButton;
	public RectTransform nextPageButton;

    private List<LureSelectorContent> lureSelectorContents = new List<LureSelectorContent>();
    private List<Vector3> lureSelectorContentPos = new List<Vector3>();

	private Vector3 originalPos;
	private Vector2 lastMoveDelta;
    private float distance;
    private float? lureSelectorContentWidth;

    private float startX;
    private float endX;
    private int activePage;
    private int targetPage;
    private int maxPage;
    /// <summary>
    /// Two-string event descriptors handed to FsmEventIgniter.Ignite.
    /// </summary>
    private string[] startLureSelectorSliderTimer = new string[] {"TIMER", "Start LureSelector Auto Move Timer"};
    private string[] stopLureSelectorSlider = new string[] {"FSM", "LureSelector Slider Idle"};
    private string[] stopLureSelectorSliderTimer = new string[] {"TIMER", "End LureSelector Auto Move"};

    // Start process.
	private void Start() {
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		// Page n sits at originalPos.x - width * n, so page 0 is the starting position.
		originalPos = rectTransform.transform.position;
		// The slider starts on page 0, so only the next button is shown.
		prevPageButton.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
		nextPageButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);

		LoadContents();
    }

	// Executed when Lure Selector Panel receives information to be updated from outside,
	// mostly from GetLureButton that is pressed when user returns from store or ad.
    public void RefreshLureSelectorContent() {
		LoadContents();
    }
	
	public void LoadContents() {
		// Destroys every previous page before rebuilding, so repeated refreshes do not stack
		// pages.
		while (lureSelectorContents.Count > 0) {
			LureSelectorContent lureSelectorContent = lureSelectorContents[0];
			lureSelectorContents.Remove(lureSelectorContent);
            Destroy(lureSelectorContent.gameObject);
		}

		PlayRecord dbInstance = PlayRecord.Instance;
		if (dbInstance != null)
		{
			// Load lure's profile.
			Dictionary<int, string> lureImageDic = new Dictionary<int, string>();
			lureImageDic.Add(1, "tanzaku01");
			lureImageDic.Add(2, "tanzaku02");
			lureImageDic.Add(3, "tanzaku03");
			lureImageDic.Add(4, "tanzaku04");
			lureImageDic.Add(5, "tanzaku05");
			lureImageDic.Add(6, "tanzaku06");
			lureImageDic.Add(7, "tanzaku07");
			lureImageDic.Add(8, "tanzaku08");
			
			// Loop for slide movement. Number of loop re-counts
			maxPage = MAX_LURE / LURE_PER_PAGE;
			for (int i = 0; i < maxPage; i++)
			{
				// Instantiate LurePage and set cloned gameobject to LureSelectorContentSlider.
				GameObject instance = GameObject.Instantiate(template);
				LureSelectorContent lureSelectorContent = instance.GetComponent<LureSelectorContent>();
				if (lureSelectorContent != null)
				{
					// Set the instantiated lure selector content active.
					lureSelectorContent.gameObject.SetActive(true);
					// Set the parent of the instantiated lure selector content to the content slider.
					lureSelectorContent.transform.SetParent(gameObject.transform);
					// Set the transform for the instantiated content.
					RectTransform rectTransform = lureSelectorContent.GetComponent<RectTransform>();
					// Each new page starts at the slider's own position.
					rectTransform.position = gameObject.GetComponent<RectTransform>().position;
					rectTransform.localScale = Vector3.one;
					// Register the instantiated content to the list of the LureSelectorContentSlider object.
					RegisterLureSelectorContent(lureSelectorContent);

					// Get all LureSelectorNodes from a LureSelectorContent.
					LureSelectorNode[] nodes = lureSelectorContent.GetComponentsInChildren<LureSelectorNode>();
					
					// Load lure image for a LureSelectorNode object as lureImage.
					var lureId = i * LURE_PER_PAGE + 1;
					var contentMax = LURE_PER_PAGE;
					int j = 0;
					for (; j < contentMax; j++)
					{
						// The template must hold at least LURE_PER_PAGE nodes. They are taken in
						// GetComponentsInChildren order.
						var node = nodes[j];
						Image lureImage = node.transform.Find("Image").GetComponent<Image>();
						Sprite sprite = ConsoleUtil.Instance.GetSprite(lureImageDic[lureId]);
						if (sprite != null)
						{
							lureImage.sprite = sprite;
							lureImage.SetNativeSize();
						}

						if (dbInstance.HasLure(lureId))
						{
							node.lureId = lureId;
						}
						else {
							// A negated id marks a lure the player does not own. UpdateFocusedLure
							// and UpdateSelectedLure, which receive owned ids, never match it.
							node.lureId = -lureId;

							// Set LureImage colour.
							lureImage.color = Color.black;

							// Load lock image and set it to LureSelectorContentSlider.
							Image targetImage = node.gameObject.GetComponent<Image>();
							sprite = ConsoleUtil.Instance.GetSprite("lure-noitem");
							if (sprite != null) {
								targetImage.sprite = sprite;
							}
						}
						lureId++;
					}
					// Hide nodes that are not used.
					for (; j < LURE_PER_PAGE; j++)
					{
						nodes[j].gameObject.SetActive(false);
					}
				}
			}
			
			// Update currently using lure profile.
			BroadcastMessage("UpdateSelectedLure", dbInstance.playerProf.lureId, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Registers a content and keeps the content positions sorted from left to right.
	public void RegisterLureSelectorContent(LureSelectorContent component) {
		lureSelectorContents.Add(component);
		lureSelectorContentPos.Add(component.transform.position);
		// Keeps the positions list sorted by ascending x after every add. Equal x compares as 0.
		lureSelectorContentPos.Sort((Vector3 a, Vector3 b) => {
			float diff = a.x - b.x;
			if (diff == 0f) {
				return 0;
			}
			return Math.Sign(diff);
		});
	}

	// Sorts contents from left to right.
	private void SortLureSelectorContent() {
		lureSelectorContents.Sort((LureSelectorContent a, LureSelectorContent b) => {
			float diff = a.transform.position.x - b.transform.position.x;
			if (diff == 0f) {
				return 0;
			}
			return Math.Sign(diff);
		});
	}

	// Calculates the width of one content page on screen, cached after the first call.
	private float CalcLureSelectorContentWidth() {
		// Width is measured once from the first page, so at least one page must exist. A
		// GameObject named "Canvas" must exist, or GetComponent on null throws.
		if (!lureSelectorContentWidth.HasValue) {
			LureSelectorContent content = lureSelectorContents[0];
			RectTransform rectTransform = content.gameObject.GetComponent<RectTransform>();
			CanvasScaler canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
			if (canvasScaler != null) {
				// Converts reference units to screen pixels. For example, xMax 640 at reference
				// width 1280 on a 1920 screen gives 1.5 × 640 = 960. xMax serves as the width when
				// the pivot x is 0.
				float scale = Screen.width / canvasScaler.referenceResolution.x;
				lureSelectorContentWidth = rectTransform.rect.xMax * scale;
			} else {
				lureSelectorContentWidth = rectTransform.rect.xMax;
			}
		}
		return lureSelectorContentWidth.Value;
	}
	
    // This method is executed when receives DragStart event of LureSelectorContentSlider.
    // DragStart event of LureSelectorContentSlider doesn't return start position of drag.
    public void StartDragContentSlider() {
        // Distance restarts at zero on each drag, since the start event carries no position.
        distance = 0;
    }

	// This method is executed when receives Drag event of LureSelectorContentSlider.
	// Drag event of LureSelectorContentSlider returns drag delta.
	public void OnDragContentSlider(Vector2 delta) {
		lastMoveDelta = delta;
        // Adds up the path length, not the net displacement, so back-and-forth motion also counts.
        distance += lastMoveDelta.magnitude;

        // Timer regarding long_push stops.
        SendMessage("Ignite", stopLureSelectorSliderTimer, SendMessageOptions.DontRequireReceiver);
	}

	// This method is executed when receives DragEnd event of LureSelectorContentSlider.
	// DragEnd event of LureSelectorContentSlider returns elapsed time of drag.
    public void EndDragContentSlider(float elapsed) {
        FsmEventIgniter component = GetComponent<FsmEventIgniter>();
        // Without an FsmEventIgniter the drag end is ignored and the slider stays where it was
        // released.
        if (component != null) {
            // If flicking is triggered, content moves to next/prev lure page.
            if (0f < elapsed && elapsed < FLICK_THRESHOLD && distance > 70f) {
                if (lastMoveDelta.x < 0) {
					ToNextPage();
                } else {
					ToPrevPage();
                }
            } else {
                // If user stopped drag operation right now, content moves to closest lure page.
                RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
                // Dragged right of the first page: snap back to page 0.
                if (rectTransform.transform.position.x > originalPos.x) {
                    // Locate content on the FIRST page
                    targetPage = 0;
                    StartAutoMove(rectTransform.transform.position.x, originalPos.x);
                } else {
                    float width = CalcLureSelectorContentWidth();
                    float newPosition = Mathf.Abs(rectTransform.transform.position.x - originalPos.x);
                    // Past half a page width to the left it snaps one width over. That matches the
                    // last page only because there are two pages.
                    if (newPosition >= width * 0.5) {
                        // Locate content on the LAST page
                        targetPage = (maxPage-1);
                        StartAutoMove(rectTransform.transform.position.x, originalPos.x - width);
                    } else {
                        // Locate content on the FIRST page
                        targetPage = 0;
                        StartAutoMove(rectTransform.transform.position.x, originalPos.x);
                    }
                }
            }
        }
    }

    // This method is executed when content slider receives auto movement event.
    // and then it comes from auto movement timer of content slider.
    // Movement ratio from auto movement timer is passed as an argument.
    public void AutoMoving(float ratio) {
        DoAutoMove(ratio);
    }

    private void DoAutoMove(float ratio) {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // Linear interpolation: ratio 0 gives startX and 1 gives endX. For example, start 100, end
        // -500 and ratio 0.5 give -200.
        float newPosition = (endX - startX) * ratio + startX;
        rectTransform.transform.position = new Vector3(newPosition, rectTransform.transform.position.y, rectTransform.transform.position.z);
    }
	
	// This method is executed when content slider receives auto movement finish event.
	// and comes from FSM, not auto movement timer.
	public void AutoMovingFinished() {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // Sets endX exactly so no offset is left from the last timer step. activePage changes only
        // here, after the move ends.
        rectTransform.transform.position = new Vector3(endX, rectTransform.transform.position.y, rectTransform.transform.position.z);
        activePage = targetPage;
        UpdatePageButtonView(activePage);
	}

    // Updates parts of view on page buttons (prev/next) according to the page that user is viewing.
    private void UpdatePageButtonView(int page) {
        // With a single page, page 0 is both first and last; this branch wins and the next button
        // stays shown.
        if (page == 0) {			//// Content is at the first page.
            prevPageButton.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
            nextPageButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
        } else if (page == maxPage - 1) {		//// Content is at the last page.
            prevPageButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
			nextPageButton.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
        } else {		//// Content is not at the first nor the last page, which means it is on any middle page.
            prevPageButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
			nextPageButton.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
		}
	}

	// This method is executed when plev button is pressed.
	public void OnPrevPageButtonPressed() {
		SoundController.Instance.PlaySE (SE.BUTTON);
        ToPrevPage();
    }

    public void ToPrevPage() {
		// Any running move is stopped first, so the new one starts from the current position.
		StopAutoMove();
        float width = CalcLureSelectorContentWidth();
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

        // Clamped at page 0. The target comes from activePage, which changes only when a move
        // finishes, so repeated presses mid-move aim at the same page.
        targetPage = Math.Max(activePage-1, 0);
        StartAutoMove(rectTransform.transform.position.x, originalPos.x - width * targetPage);
	}
	
	// This method is executed when next button is pressed.
	public void OnNextPageButtonPressed() {
        SoundController.Instance.PlaySE (SE.BUTTON);
        ToNextPage();
    }

    public void ToNextPage() {
		StopAutoMove();
		float width = CalcLureSelectorContentWidth();
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

		// Clamped at the last page.
		targetPage = Math.Min(activePage+1, maxPage-1);
        StartAutoMove(rectTransform.transform.position.x, originalPos.x - width * targetPage);
    }

    // This method sets start and end position to the LureSelectorContentSlider and
    // starts the timer for auto movement.
    private void StartAutoMove(float sx, float ex) {
        FsmEventIgniter component = GetComponent<FsmEventIgniter>();
        if (component != null) {
            startX = sx;
            endX = ex;
            float width = CalcLureSelectorContentWidth();
            
            // Sets duration of the timer according to the distance to move.
            float movementTime = AUTOMOVE_DURATION * (Mathf.Abs(endX - startX) / width);
            component.SetFloat("TIMER", "Duration", movementTime);

			component.Ignite(startLureSelectorSliderTimer);
		}
	}
	
	// カウント停止の処理 -Important-
	private void StopAutoMove() {
		FsmEventIgniter component = GetComponent<FsmEventIgniter>();
		if (component != null) {
			// Sends both the FSM idle event and the timer end event, so neither keeps driving
			// AutoMoving.
			component.Ignite(stopLureSelectorSlider);
			component.Ignite(stopLureSelectorSliderTimer);
		}
	}
}
