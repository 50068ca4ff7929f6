using UnityEngine;
using UnityEngine.UI;

// A content slider's PlayMaker graphs: "TIMER" eases the auto move as EaseFloatRepeater did, and the drag
// events the "FSM" graph turned a player's flick into.
public class SliderFsm : MonoBehaviour
{
	PlayMakerFSM timer;
	float elapsed = -1f;

	// Wire on the live slider: FSM handlers are not copied to clones.
	public static void Wire(GameObject slider, string name)
	{
		SliderFsm fsm = slider.AddComponent<SliderFsm>();
		fsm.timer = slider.AddComponent<PlayMakerFSM>();
		fsm.timer.FsmName = "TIMER";
		fsm.timer.On("Start " + name + " Auto Move Timer", () => fsm.elapsed = 0f);
		fsm.timer.On("End " + name + " Auto Move", () => fsm.elapsed = -1f);
	}

	void Update()
	{
		if (elapsed < 0f) {
			return;
		}
		elapsed += Time.deltaTime;
		float duration = timer.GetFloat("Duration");
		SendMessage("AutoMoving", Mathf.Clamp01(elapsed / duration));
		if (elapsed > duration) {
			elapsed = -1f;
			SendMessage("AutoMovingFinished");
		}
	}

	// A flick of dx pixels in a tenth of a second.
	public void Flick(float dx)
	{
		SendMessage("StartDragContentSlider", SendMessageOptions.DontRequireReceiver);
		SendMessage("OnDragContentSlider", new Vector2(dx, 0f), SendMessageOptions.DontRequireReceiver);
		SendMessage("EndDragContentSlider", 0.1f, SendMessageOptions.DontRequireReceiver);
	}
}

// A player's finger moving a UI slider.
public class SliderTouch : MonoBehaviour
{
	public void Drag(float value)
	{
		GetComponent<Slider>().value = value;
	}
}
