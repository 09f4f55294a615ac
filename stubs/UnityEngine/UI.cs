// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems): the components hold their values
// and draw nothing. Not the real library.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { public virtual bool IsActive() { return isActiveAndEnabled; } }
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { public Vector2 position; }
	public class BaseRaycaster : UIBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour { public Color color = Color.white; public bool raycastTarget = true; }
	public class MaskableGraphic : Graphic { }
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		/// <summary>
		/// An empty body in this stub; in uGUI this resizes the RectTransform to the sprite's own
		/// pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}
	public class Text : MaskableGraphic { public string text = ""; public int fontSize = 14; }
	public class Selectable : UIBehaviour { public bool interactable = true; }
	public class Button : Selectable { }
	public class InputField : Selectable
	{
		public string text = "";
		/// <summary>
		/// An empty body here; in uGUI this gives the field focus for typing.
		/// </summary>
		public void ActivateInputField() { }
	}
	public class LayoutGroup : UIBehaviour { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100f, 100f); }
	public class GraphicRaycaster : BaseRaycaster { }
}
