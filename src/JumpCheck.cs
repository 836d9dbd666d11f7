/*
 * Trigger that counts a skipped roadblock when the player enters it while not grounded. The parent
 * ItemBase id also adds to the skipped-car counter for ids 17, 24 and 43, or the skipped-box
 * counter for id 9.
 */
using UnityEngine;

public class JumpCheck : MonoBehaviour
{
    ItemBase itemBase;
    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !PlayerController.Instance.playerMoveController.IsPlayerGrounded())
        {
            SingletonBase<GameData>.Instance.TaskSkipRoadblocks++;
            // The lookup happens on each trigger entry, so the component must sit on a direct
            // child of the item.
            itemBase = transform.parent.GetComponent<ItemBase>();
            switch (itemBase.id)
            {
                case 17:
                case 24:
                case 43:
                    SingletonBase<GameData>.Instance.TaskSkipCar++;
                    break;
                case 9:
                    SingletonBase<GameData>.Instance.TaskSkipBox++;
                    break;
            }
        }
    }
}
