/*
 * Keeps one camera behaviour active: Start overrides the serialized index with 0, initialises
 * every behaviour with the sibling CameraRaycaster and disables the rest; Update ticks the active
 * one and passes Escape to UISystem.
 */
using UnityEngine;

[RequireComponent(typeof(CameraRaycaster))]
public class CameraBehaviourManager : MonoBehaviour
{
	[SerializeField] CameraBehaviour[] behaviours;

	[SerializeField] int behaviourIndex;

	// Use this for initialization
	void Start ()
	{
		behaviourIndex = 0;
		CameraRaycaster cr = GetComponent<CameraRaycaster>();
		for(int i = 0; i < behaviours.Length; i++)
		{
			behaviours[i].Init(cr);
			if(i != behaviourIndex)
			{
				behaviours[i].DeactiveBehaviour();
			}
			else
			{
				behaviours[i].ActiveBehaviour();
			}
		}
	}
	
	public T SwitchBehaviour<T>() where T : CameraBehaviour
	{
		for(int i = 0; i < behaviours.Length; i++)
		{
			// Exact type only, so subclasses of T don't match; asking for the already active type
			// returns null.
			if(typeof(T).Equals(behaviours[i].GetType()) && i != behaviourIndex)
			{
				behaviours[behaviourIndex].DeactiveBehaviour();
				behaviourIndex = i;
				behaviours[behaviourIndex].ActiveBehaviour();
				return behaviours[i] as T;
			}
		}
		return null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		behaviours[behaviourIndex].UpdateBehaviour();
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			UISystem.OnUserPressPhysicButton();
		}
	}
}
