/*
 * Makes the magnet model follow the player with smoothing on each game update and lets it flash
 * its material. SetStart must be called first, because it caches the transforms and material and
 * subscribes OnUpdate to GameController's updateAction; SetEnd removes that subscription.
 */
using UnityEngine;
using DG.Tweening;

public class MagnetModel : MonoBehaviour
{
    public Vector3 offsetPos;
    public float followSpeed;

    Transform playerTran;
    Transform selfTran;

    MeshRenderer selfRender;
    Material selfMaterial;
    float brightness = 1f;

    public void SetStart()
    {
        playerTran = PlayerController.Instance.transform;
        selfTran = transform;
        selfTran.position = playerTran.position + offsetPos;
        GameController.Instance.updateAction += OnUpdate;
        selfRender = GetComponentInChildren<MeshRenderer>();
        // sharedMaterial is the material asset itself, so _Brightness changes affect every
        // renderer that uses it.
        selfMaterial = selfRender.sharedMaterial;
    }

    public void SetEnd()
    {
        GameController.Instance.updateAction -= OnUpdate;
    }

    public void StartShine()
    {
        // One loop raises brightness from its current value to 10 over 0.2 seconds and lowers it
        // back to 1 over 0.3 seconds. Six loops take 3 seconds, and each tween step pushes the
        // value to the shader.
        var sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() =>
        {
            return brightness;
        }, x =>
        {
            brightness = x;
        }, 10f, 0.2f));
        sequence.Append(DOTween.To(() =>
        {
            return brightness;
        }, x =>
        {
            brightness = x;
        }, 1f, 0.3f));
        sequence.OnUpdate(() =>
        {
            selfMaterial.SetFloat("_Brightness", brightness);
        });

        sequence.SetLoops(6);
    }

    void OnUpdate(float delta)
    {
        // Moves a fraction delta * followSpeed of the remaining gap, e.g. delta 0.02 and
        // followSpeed 10 close 20% of the gap. Vector3.Lerp clamps values above 1, which makes it
        // snap.
        selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + offsetPos, delta * followSpeed);
    }
}
