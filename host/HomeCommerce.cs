using UnityEngine;

// The "Home" scene's gacha, shop, mail and ranking dialogs.
public static partial class HomeScene
{
	static void BuildCommerce(RectTransform canvas, HomeController home)
	{
	}
}
