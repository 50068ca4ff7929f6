/*
 * Steps through the operation description pages. An "opDesc" cover action shows "tap" and queues
 * "flick" and then "stroke". Each press of the next button broadcasts the next queued name. With
 * the queue empty, a press sends "N/A" and switches the parent's cover back to "settings".
 */
using UnityEngine;
using System.Collections.Generic;

public class OpDescController : MonoBehaviour {

    public RectTransform nextButton;

    private Queue<string> queue;

	// Use this for initialization
	void Start () {
        queue = new Queue<string>();
	}

    public void CoverAction(string target)
    {
        if (target.Equals("opDesc"))
        {
            BroadcastMessage("ChangeDescription", "tap", SendMessageOptions.RequireReceiver);
            // Clearing first means that reopening starts again from "flick" instead of continuing
            // the old queue.
            queue.Clear();
            queue.Enqueue("flick");
            queue.Enqueue("stroke");
        }
    }

    public void OnNextButonPressed()
    {
        if (queue.Count > 0)
        {
            string next = queue.Dequeue();
            BroadcastMessage("ChangeDescription", next, SendMessageOptions.RequireReceiver);
        }
        else
        {
            BroadcastMessage("ChangeDescription", "N/A", SendMessageOptions.RequireReceiver);
            transform.parent.BroadcastMessage("CoverAction", "settings", SendMessageOptions.RequireReceiver);
        }
    }
}
