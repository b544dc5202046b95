using System.Reflection;
using UnityEngine;

/// <summary>
/// A UI button of the example's scenes: a tap calls the wired method on its target, as a button's
/// OnClick list does in the scene. Only a button on screen can be tapped: active, and under no
/// canvas group that blocks no raycasts.
/// </summary>
public class SceneButton : MonoBehaviour
{
	public Component target;
	public string method;

	public bool OnScreen
	{
		get
		{
			if (!isActiveAndEnabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.blocksRaycasts) return false;
			}
			return true;
		}
	}

	public MethodInfo Method { get { return target.GetType().GetMethod(method); } }
}
