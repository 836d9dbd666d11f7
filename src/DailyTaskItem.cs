/*
 * Draws one day's cell of the daily task list, and can pay out that day's rewards. Init reads the
 * day's award counts and types from DailyTaskData and maps each type to a sprite through
 * PropTypeData and SpriteManager. It then toggles the miss and complete markers by state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour {

	public Text titleText;
	public GameObject missObj;
	public GameObject completeObj;
	public Text[] textArray;
	public Image[] imageArray;

	/// <summary>
	/// count and type are parallel arrays, so textArray and imageArray need a slot for each award.
	/// The Miss and Complete branches also hide slots 0 and 1 directly, so at least two image slots
	/// must exist.
	/// </summary>
	public void Init(int id, DailyTaskItemState state, bool isAward = false) {
		titleText.transform.parent.gameObject.SetActive (true);
		titleText.text = "第" + id.ToString () + "天";
		int[] count = SingletonBase<DailyTaskData>.Instance.GetAwardCount (id);
		int[] type = SingletonBase<DailyTaskData>.Instance.GetAwardType (id);
		int length = count.Length;
		// Normal and Current draw the cell the same way.
		if (state == DailyTaskItemState.Normal) {
			missObj.SetActive (false);
			completeObj.SetActive (false);
			for (int i=0;i<length;i++) {
				textArray [i].text = count [i].ToString ();
				imageArray [i].sprite = SpriteManager.Instance.GetSpriteByName (SingletonBase<PropTypeData>.Instance.GetPropIconName (type [i]));
				imageArray [i].transform.parent.gameObject.SetActive (true);
			}
		} else if (state == DailyTaskItemState.Current) {
			missObj.SetActive (false);
			completeObj.SetActive (false);
			for (int i=0;i<length;i++) {
				textArray [i].text = count [i].ToString ();
				imageArray [i].sprite = SpriteManager.Instance.GetSpriteByName (SingletonBase<PropTypeData>.Instance.GetPropIconName (type [i]));
				imageArray [i].transform.parent.gameObject.SetActive (true);
			}
		} else if (state == DailyTaskItemState.Miss) {
			missObj.SetActive (true);
			completeObj.SetActive (false);
			imageArray [0].transform.parent.gameObject.SetActive (false);
			imageArray [1].transform.parent.gameObject.SetActive (false);
		} else if (state == DailyTaskItemState.Complete) {
			missObj.SetActive (false);
			completeObj.SetActive (true);
			// Rewards are added on every Complete call made with isAward set. The award slots are
			// hidden either way.
			if (isAward) {
				for (int i=0;i<length;i++) {
					SingletonBase<PlayerData>.Instance.AddPropNum (SingletonBase<PropTypeData>.Instance.GetPropType (type [i]), count [i]);
				}
			}
			imageArray [0].transform.parent.gameObject.SetActive (false);
			imageArray [1].transform.parent.gameObject.SetActive (false);
		}
	}
}
