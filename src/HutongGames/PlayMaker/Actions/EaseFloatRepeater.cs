/*
 * Computes one step of a linear ease between two floats each time the state is entered, writes the
 * result to a variable, fires the optional event once the duration has passed, and then finishes
 * at once. Progress is kept in the elapsedValue variable, so it carries over from one entry to the
 * next.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Tween)]
    [Tooltip("Easing Animation - Float")]
    public class EaseFloatRepeater : FsmStateAction
    {
        [RequiredField]
        public FsmFloat fromValue;
        [RequiredField]
        public FsmFloat toValue;
        [RequiredField]
        public FsmFloat timeValue;
        [RequiredField]
        public FsmFloat elapsedValue;

        public FsmBool reverse;

        [UIHint(UIHint.Variable)]
        public FsmFloat floatVariable;

        [Tooltip("Optionally send an Event when the animation finishes.")]
        public FsmEvent finishEvent;

        public override void Reset()
        {
            fromValue = null;
            toValue = null;
            timeValue = null;
            elapsedValue = null;
            reverse = new FsmBool {Value = false};
            floatVariable = null;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            float _time = timeValue.Value;
            float _elapsed = elapsedValue.Value;
            // Adds one frame's delta to the stored elapsed time and writes it back. This is what
            // lets repeated entries move the ease forward.
            _elapsed += Time.deltaTime;
            elapsedValue.Value = _elapsed;

            // Progress is elapsed time over duration, clamped to 0..1 and flipped when reverse is
            // set. For example, from 0 to 10 over 2 s with 0.52 s elapsed gives 0.26, so the value
            // is 2.6, or 7.4 when reversed.
            float _val = _elapsed / _time;
            _val = Mathf.Max(0f, _val);
            _val = Mathf.Min(1f, _val);
            if (reverse.Value)
                _val = 1f - _val;

            float _final = ((toValue.Value - fromValue.Value) * _val) + fromValue.Value;
            floatVariable.Value = _final;

            // The test is strictly greater, so at exactly the duration the value is already at the
            // end of its range but the event waits for the next entry.
            if (_elapsed > _time)
            {
                if (finishEvent != null)
                    Fsm.Event(finishEvent);
            }

            Finish();
        }
    }
}
