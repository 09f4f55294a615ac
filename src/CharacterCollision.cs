using UnityEngine;

/// <summary>
/// What a blade or a pickup of a mode does when it meets the character: when this object's box
/// starts to overlap the box of "00_character", the message goes to the mode on the GamePlay
/// object above. With halfHitArgument the message gets true when the character's middle is
/// outside this box (a graze), else false; without it, true (the hit sounds:
/// reduceCharacterHealth(allowSound) of modes 4-6).
/// </summary>
public class CharacterCollision : MonoBehaviour
{
	public string message = "reduceCharacterHealth";
	public bool halfHitArgument;
	private bool touching;

	void OnEnable()
	{
		touching = false;
	}

	void Update()
	{
		GameObject character = GameObject.Find("00_character");
		BoxCollider own = GetComponent<BoxCollider>();
		BoxCollider other = character != null ? character.GetComponent<BoxCollider>() : null;
		if (own == null || other == null)
			return;
		Vector3 a = transform.TransformPoint(own.center), b = character.transform.TransformPoint(other.center);
		Vector3 sa = Vector3.Scale(own.size, transform.lossyScale) / 2f, sb = Vector3.Scale(other.size, character.transform.lossyScale) / 2f;
		bool overlap = Mathf.Abs(a.x - b.x) < sa.x + sb.x && Mathf.Abs(a.y - b.y) < sa.y + sb.y;
		if (overlap && !touching)
		{
			Transform mode = transform;
			while (mode != null && mode.name != "GamePlay")
				mode = mode.parent;
			if (mode != null)
			{
				if (halfHitArgument)
					mode.SendMessage(message, Mathf.Abs(a.x - b.x) > sa.x);
				else
					mode.SendMessage(message, true);
			}
		}
		touching = overlap;
	}
}
