/*
 * Holds a trigger BoxCollider whose shape switches between two inspector-set center and size
 * pairs. For any collider tagged ItemProp it calls Magnet on the CoinProp on that collider's
 * parent.
 */
using UnityEngine;

public class MagnetCheck : MonoBehaviour
{
    public enum MType
    {
        Big, Normal
    }

    public Vector3 bigCenter;
    public Vector3 bigSize;
    public Vector3 normalCenter;
    public Vector3 normalSize;

    public MType mType = MType.Normal;

    public void SetType(MType type)
    {
        // Only the collider changes; the mType field is not updated here.
        var collider = GetComponent<BoxCollider>();
        if (type == MType.Big)
        {
            collider.center = bigCenter;
            collider.size = bigSize;
        }
        else if (type == MType.Normal)
        {
            collider.center = normalCenter;
            collider.size = normalSize;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ItemProp"))
        {
            // The CoinProp is looked up on the parent transform, not on the tagged collider
            // itself.
            var coinProp = col.transform.parent.GetComponent<CoinProp>();
            if (coinProp != null)
                coinProp.Magnet();
        }
    }
}
