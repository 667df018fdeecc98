using UnityEngine;

public class CarMachineCtrl : MonoBehaviour {
	public GameObject[] splines;

	/// <summary>
	/// The passenger paths beside the bike are on while a passenger walks them.
	/// </summary>
	public void SetSplineUpdate(bool isUpdate){
		foreach (GameObject spline in splines) {
			spline.SetActive(isUpdate);
		}
	}
}
