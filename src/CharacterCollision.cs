using UnityEngine;

/// <summary>
/// On a blade or a pickup of the Play-with-Fingoo modes: when its box comes to overlap the box of
/// the character ("06_character/00_character" beside it), it tells the mode on its parent once
/// (reduceCharacterHealth for a blade, giveReward for a pickup). The modes' prefabs carried such
/// collision scripts; the engine here has no collision events, so the boxes are compared each frame.
/// </summary>
public class CharacterCollision : MonoBehaviour
{
	public string message = "reduceCharacterHealth";

	private bool touching;

	void OnDisable()
	{
		touching = false;
	}

	void Update()
	{
		Transform character = transform.parent.FindChild("06_character/00_character");
		bool now = character != null && Overlaps(GetComponent<BoxCollider>(), character.GetComponent<BoxCollider>());
		if(now && !touching)
		{
			transform.parent.SendMessage(message, true);
		}
		touching = now;
	}

	static bool Overlaps(BoxCollider a, BoxCollider b)
	{
		if(a == null || b == null)
		{
			return false;
		}
		Vector3 pa = a.transform.TransformPoint(a.center), pb = b.transform.TransformPoint(b.center);
		Vector3 sa = Vector3.Scale(a.size, a.transform.lossyScale), sb = Vector3.Scale(b.size, b.transform.lossyScale);
		return Mathf.Abs(pa.x - pb.x) * 2f < sa.x + sb.x && Mathf.Abs(pa.y - pb.y) * 2f < sa.y + sb.y;
	}
}
