/*
 * Lights or dims one star from a broadcast star count, using its object name as its index.
 */
using UnityEngine;

public class Star : MonoBehaviour {

    public Star()
    {
    
    }

	private void UpdateStar(int count)
    {
        int order = 10;
        // StarContainer names the stars 0 to 9. Star i lights when i < count, so a count of 3
        // lights 0, 1 and 2. A non-numeric name parses as 0.
        int.TryParse(gameObject.name, out order);
        bool isOn = order < count;
        if (isOn)
        {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("On");
            _2dxFX_Shiny_Reflect reflect = GetComponent<_2dxFX_Shiny_Reflect>();
            reflect.Intensity = 0.4f;
        }
        else
        {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("Off");
            _2dxFX_Shiny_Reflect reflect = GetComponent<_2dxFX_Shiny_Reflect>();
            reflect.Intensity = 0.0f;
        }
    }
}
