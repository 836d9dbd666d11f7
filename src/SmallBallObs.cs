/*
 * Obstacle that can drop from the air before it moves. With isFallDown set, it stays hidden until
 * it is within fallDownDistance of the player along z. It then shows itself and plays the fall
 * animation, counts down fallDownTime, and after that shows its shadow and may start moving.
 * Otherwise it is visible at once. The ball moves along local negative z at moveSpeed. Each
 * InitData subscribes to GameTime's item time-scale event and Recycle unsubscribes, so the two
 * calls must come in pairs.
 */
using UnityEngine;

public class SmallBallObs : ObstacleBase
{
    public ItemAnimatorManager animManager;
    public float moveSpeed;
    [Header("是否从空中掉落")]
    public bool isFallDown;
    private bool hasFallDown = false;
    private float fallDownTime;
    private bool isRunning = false;

    public override void InitData(int id)
    {
        base.InitData(id);
        // isMoving is true only for a positive moveSpeed; only then is the move animation started.
        isMoving = moveSpeed > 0;
        SetAnimSpeed(1);
        // Each subscription is removed in Recycle. Two InitData calls without a Recycle between
        // them would register SetAnimSpeed twice.
        GameTime.Instance.ItemTimeScaleChangeEvent += SetAnimSpeed;
        hasFallDown = false;
        // Seconds of fall before the ball runs; OnUpdate counts this down by deltaTime.
        fallDownTime = 1.4f;
        isRunning = false;
        animManager.Idle();
        if (isFallDown)
        {
            shadowGO.SetActive(false);
            animManager.gameObject.SetActive(false);
        }
        else
        {
            if (isMoving)
            {
                animManager.Move();
            }
            shadowGO.SetActive(true);
            animManager.gameObject.SetActive(true);
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        if (isFallDown)
        {
            if (!hasFallDown)
            {
                //当物体和角色距离小于fallDownDistance 开始下落
                Vector3 playerPos = PlayerController.Instance.transform.position;
                // Only the z gap counts. For example, a ball at z 100 and a player at z 70 give
                // 30, so the ball drops once fallDownDistance exceeds 30. A ball already behind
                // the player gives a negative gap and drops at once.
                if (transform.position.z - playerPos.z < SectionSettingData.Instance.fallDownDistance)
                {
                    animManager.gameObject.SetActive(true);
                    hasFallDown = true;
                    animManager.FallDown();
                }
                // No movement is applied before the fall starts.
                return;
            }
            else
            {
                if (!isRunning)
                {
                    fallDownTime -= deltaTime;
                    if (fallDownTime < 0)
                    {
                        if (isMoving)
                        {
                            animManager.Move();
                        }
                        shadowGO.SetActive(true);
                        isRunning = true;
                    }
                    // The ball stays in place during the fall countdown. Once isRunning is set,
                    // later updates skip this block and reach the movement code.
                    return;
                }
            }
        }

        // A zero moveSpeed leaves the obstacle standing still.
        if (moveSpeed == 0)
        {
            return;
        }
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }
    public override void Recycle()
    {
        base.Recycle();
        GameTime.Instance.ItemTimeScaleChangeEvent -= SetAnimSpeed;
    }

    void SetAnimSpeed(float speed)
    {
        // Guards event calls made when no animator manager is assigned.
        if (animManager == null)
            return;
        animManager.SetSpeed(speed);
    }
}
