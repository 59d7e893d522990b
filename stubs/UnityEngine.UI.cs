// Stand-in for Unity's UI components (UnityEngine.UI): the state the scripts set; the host draws
// them and turns clicks into calls.
namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}
