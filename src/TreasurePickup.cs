/*
 * A treasure rectangle whose Pickup passes it to the player's game controller for collection.
 */
using UnityEngine;

public class TreasurePickup : MonoBehaviour {

    public Rect rect;

    public void Pickup(PlayerController player) {
        player.gameController.CollectTreasure(this);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(rect.center, rect.size);
    }

}
