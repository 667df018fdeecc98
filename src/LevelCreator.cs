using UnityEngine;

/// <summary>
/// A level's missions: each pickup area has the drop-off of the same index. One pickup is shown at
/// a time, then its drop-off; with missionCount 0 (free mode) the missions start over.
/// </summary>
public class LevelCreator : MonoBehaviour {
	public GameObject startPoint;
	public GameObject finalPoint;
	public int missionCount;
	public GameObject[] getOnAreas;
	public GameObject[] getOffAreas;
	int nowMission = -1;

	public void MotorBikeEndGetOn(ParkingGetOnArea area){
		for (int i = 0; i < getOnAreas.Length; i++) {
			bool isThis = area != null && getOnAreas[i] == area.gameObject;
			if (isThis) {
				nowMission = i;
			}
			getOnAreas[i].SetActive(false);
			getOffAreas[i].SetActive(isThis);
		}
	}

	public void MotorBikeEndGetOff(){
		int next = nowMission + 1;
		if (next == getOnAreas.Length && missionCount == 0) {
			next = 0;
		}
		foreach (GameObject area in getOffAreas) {
			area.SetActive(false);
		}
		if (next < getOnAreas.Length) {
			getOnAreas[next].SetActive(true);
		}
	}
}
