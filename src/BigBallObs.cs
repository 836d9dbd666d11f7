/*
 * Drives a large ball obstacle that rolls toward the player and can optionally drop in from the
 * air first. InitData resets the state and, for a falling ball, hides the model and shadow and
 * lifts the ball to its start height. OnUpdate then goes through three stages in order: wait until
 * the player is within fallDownDistance on z, fall to the ground, then roll. The hasFallDown and
 * isRunning flags record which stage has been reached.
 */
using DG.Tweening;
using UnityEngine;

public class BigBallObs : ObstacleBase
{
    public Transform modelTran;

    public float moveSpeed;
    /// <summary>
    /// 转速
    /// </summary>
    public float rollSpeed = 250;

    [Header("是否从空中掉落")]
    public bool isFallDown;
    /// <summary>
    /// Set once the player comes close enough, which reveals the model and starts the fall.
    /// </summary>
    bool hasFallDown;

    float fallDownTime;
    float fallDownHeight;
    float gravity = 20;
    float totalFallDownTime = 1.4f;
    float totalFallDownHeight;
    /// <summary>
    /// Set once the fall has finished; from then on the ball rolls like a non-falling one.
    /// </summary>
    bool isRunning;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData(int id)
    {
        base.InitData(id);

        // isMoving becomes true only for a positive moveSpeed.
        this.isMoving = moveSpeed > 0;
        hasFallDown = false;
        isRunning = false;

        fallDownTime = 0;
        fallDownHeight = 0;
        // 从天上掉落
        if (isFallDown)
        {
            shadowGO.SetActive(false);
            modelTran.gameObject.SetActive(false);

            totalFallDownTime = 1.4f;
            // The start height is gravity times time squared, with no one-half factor: 20 * 1.4^2
            // = 39.2 units.
            totalFallDownHeight = gravity * Mathf.Pow(totalFallDownTime, 2);
            this.transform.position = new Vector3(transform.position.x, totalFallDownHeight, transform.position.z);
        }
        else
        {
            shadowGO.SetActive(true);
            modelTran.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (isFallDown)
        {
            if (!hasFallDown)
            {
                Vector3 playerPos = PlayerController.Instance.transform.position;
                // The z difference is signed, so this also fires if the ball is already behind the
                // player.
                if (this.transform.position.z - playerPos.z < SectionSettingData.Instance.fallDownDistance)
                {
                    modelTran.gameObject.SetActive(true);
                    hasFallDown = true;
                }
                // The ball neither moves nor rolls while it waits.
                return;
            }
            else if (!isRunning)
            {
                fallDownTime += deltaTime;
                // The height dropped so far uses the same formula as the start height, so at 0.7s
                // it is 9.8 and the ball sits at 39.2 - 9.8 = 29.4.
                fallDownHeight = gravity * Mathf.Pow(fallDownTime, 2);
                // Clamping at zero keeps a long last frame from pushing the ball below the ground.
                float deltaDis = Mathf.Max(0, totalFallDownHeight - fallDownHeight);
                this.transform.position = new Vector3(transform.position.x, deltaDis, transform.position.z);
                // Both checks end the fall at the same moment, since both heights come from one
                // formula.
                if (fallDownTime >= totalFallDownTime || fallDownHeight >= totalFallDownHeight)
                {
                    shadowGO.SetActive(true);
                    isRunning = true;
                }
                return;
            }
        }

        // A zero speed leaves the ball still and unrolled.
        if (moveSpeed == 0)
        {
            return;
        }
        this.transform.Translate(Vector3.back * moveSpeed * deltaTime);
        // rollSpeed is in degrees per second, so 250 at a 0.02s frame turns the model 5 degrees.
        modelTran.Rotate(new Vector3(rollSpeed * deltaTime, 0, 0));
    }
}
