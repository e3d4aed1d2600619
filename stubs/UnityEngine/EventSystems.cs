// Stands in for Unity's UnityEngine.EventSystems namespace, which the scripts only import.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}
