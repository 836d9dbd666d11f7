/*
 * An obstacle that slides backward at moveSpeed. On high quality it fires a light effect once when
 * a moving obstacle comes close ahead of the player in the same column.
 */
using UnityEngine;

public class MovingObs : ObstacleBase
{
    public float moveSpeed;
    public ParticleSystem lightPS;
    /// <summary>
    /// Ensures the effect plays at most once per InitData.
    /// </summary>
    private bool isLight;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData(int id)
    {
        base.InitData(id);
        // Only a positive speed counts as moving for the light check.
        isMoving = moveSpeed > 0;
        if (lightPS != null)
        {
            // The effect starts hidden and is shown only when triggered.
            lightPS.gameObject.SetActive(false);
        }
        isLight = false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (QualitySetting.Instance.IsHighQuality)
        {
            if (isMoving && lightPS != null)
            {
                if (!isLight)
                {
                    Vector3 playerPos = PlayerController.Instance.transform.position;
                    // Within 0.3 units on x, the obstacle counts as lined up with the player.
                    if (Mathf.Abs(transform.position.x - playerPos.x) < 0.3f)
                    {
                        // The z difference is signed, so an obstacle already behind the player
                        // also triggers it.
                        if (transform.position.z - playerPos.z < SectionSettingData.Instance.lightDistance)
                        {
                            isLight = true;
                            lightPS.gameObject.SetActive(true);
                            lightPS.Play();
                        }
                    }
                }
            }
        }
        // Stationary obstacles skip the move.
        if (moveSpeed == 0)
        {
            return;
        }
        this.transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }
}
