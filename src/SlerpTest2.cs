using UnityEngine;

/// <summary>
/// Moves its object from one point to another over timeToTravel seconds, then stays there.
/// </summary>
public class SlerpTest2 : MonoBehaviour {

	public float timeToTravel = 1f;
	Vector3 from, to;
	float elapsed;
	bool isMoving = false;

	public void startAnimation(Vector3 _from, Vector3 _to)
	{
		from = _from;
		to = _to;
		elapsed = 0;
		isMoving = true;
		transform.position = from;
	}

	void Update()
	{
		if (!isMoving)
			return;
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, elapsed / timeToTravel);
		if (elapsed >= timeToTravel)
			isMoving = false;
	}
}
