// Stand-in for the 2DxFX shader components: the fields the game sets, nothing drawn.
using UnityEngine;

public class _2dxFX_Ghost : MonoBehaviour
{
	public float _ClipLeft;
	public float _ClipRight;
	public float _ClipUp;
	public float _ClipDown;
	public float _Alpha = 1f;
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
	public float Intensity;
}
