/*
 * Holds a goods total and the goods objects; no behaviour.
 */
using UnityEngine;

public class GoodTriger : MonoBehaviour {
	public int totleGoods;
	public GameObject[] goods;
}
