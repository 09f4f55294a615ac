using UnityEngine;

public class sortilngLayerManager : MonoBehaviour {

	public int _sortingOrder;
	// Use this for initialization
	void Awake()
	{
		// Set in Awake so the order is in place before the first frame is drawn.
		GetComponent<Renderer> ().sortingOrder = _sortingOrder;
	}
	
}
