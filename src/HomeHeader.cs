/*
 * Refreshes the header's coin and experience panels on profile change by broadcasting to child
 * handlers.
 */
using UnityEngine;

public class HomeHeader : MonoBehaviour {

    public void OnPlayerProfUpdated()
    {
        BroadcastMessage("RefreshCoinPanel", SendMessageOptions.DontRequireReceiver );
        BroadcastMessage("RefreshPlayerExpPanel", SendMessageOptions.DontRequireReceiver );
    }
}
