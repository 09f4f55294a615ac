/*
 * At Start, sizes a grid container and its parent to fit the grid's active children. The content
 * height is one cell height for each active child plus 50. With more than three children the
 * parent is fixed at 630 by 700; otherwise it matches the content and is moved down 110 for each
 * extra child.
 */
using UnityEngine;
using UnityEngine.UI;

public class generateScroll : MonoBehaviour
{
	#region Use this to auto size the scroll view as per the elements in it


	////first check how many children are there
	////get all the children and see how many are active
	void Start()
	{
		int count = 0;
		// This object must have a GridLayoutGroup; the parent needs a RectTransform.
		GridLayoutGroup grid = transform.GetComponent<GridLayoutGroup> ();

		Vector2 grdSize = grid.cellSize;
		foreach (Transform child in transform) {
			if (child.gameObject.activeInHierarchy) {
				count++;
			}
		}

		float heightOfBg = count * (grdSize.y)+50f;
		transform.GetComponent<RectTransform> ().sizeDelta = new Vector2 (630, heightOfBg);
		if (count > 3) {
			transform.parent.GetComponent<RectTransform>().sizeDelta=new Vector2(630,700);
			transform.parent.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,-80f);
		} else {
			transform.parent.GetComponent<RectTransform>().sizeDelta=new Vector2(630,heightOfBg);
			// For example, a count of 2 gives y = 160 − 110 = 50, and a count of 0 gives 270.
			transform.parent.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,160-((count-1)*110));
		}

	}

	#endregion
}
