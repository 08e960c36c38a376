/*
 * Declares an empty property attribute and two components with no members of their own.
 */
using UnityEngine;

namespace UnityToolbag
{
	public class SortingLayerAttribute : PropertyAttribute
	{
	}
	
	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour
	{
		
	}
	
	[AddComponentMenu("UnityToolbag/Sorting Layer Changer")]
	public class SortingLayerID : MonoBehaviour
	{
	}
}
