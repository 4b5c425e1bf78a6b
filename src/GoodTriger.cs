/*
 * FenLi detaches this object from its parent. totleGoods holds a goods count.
 */
using UnityEngine;

public class GoodTriger : MonoBehaviour
{
	public int totleGoods;

	public void FenLi()
	{
		transform.parent = null;
	}
}
