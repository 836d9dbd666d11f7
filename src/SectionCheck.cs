/*
 * Handles triggers the player passes while entering or leaving a road piece. Entering a collider
 * tagged EnterRoadCollider records the road's id in CreateSectionManager and changes the fog for
 * that road's start scene type. A LeaveRoadCollider only updates the stored road.
 */
using UnityEngine;

public class SectionCheck : MonoBehaviour {

    private Collider preCollider;

    private RoadBase roadBase;
    
    private void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("EnterRoadCollider"))
        {
            // Enter and leave triggers share preCollider, so the same trigger is handled again
            // only after a different one has been hit.
            if (col == preCollider)
            {
                return;
            }
            preCollider = col;
            roadBase = col.transform.parent.GetComponent<RoadBase>();

            CreateSectionManager.Instance.curRoadIndex = roadBase.roadId;

            FogController.Instance.ChangeFog(SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel, roadBase.startSceneType, true);
        }
        else if (col.CompareTag("LeaveRoadCollider"))
        {
            if (col == preCollider)
            {
                return;
            }
            preCollider = col;
            roadBase = col.transform.parent.GetComponent<RoadBase>();
        }
    }
}
