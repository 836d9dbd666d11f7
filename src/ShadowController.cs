/*
 * Shows this object only while the player is grounded, checked each time its owner calls OnUpdate;
 * after death the object keeps its last state.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

    public void OnUpdate(float deltaTime){
        if (SingletonBase<GameData>.Instance.IsDead)
        {
            return;
        }

        if (PlayerController.Instance.playerMoveController.IsPlayerGrounded())
        {
            gameObject.SetActive(true);
        }
        else{
            gameObject.SetActive(false);
        }
    }
}
