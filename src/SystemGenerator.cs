/*
 * Bootstraps all systems. StartSystemAsync instantiates every prefab under the Resources folder
 * Systems, starts each one whose root carries an ISystem component, and destroys the rest. A
 * static flag makes this happen once per run, even across several generators. Loading progress is
 * the average of the started systems' progress values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemGenerator : MonoBehaviour
{

    List<ISystem> systems = new List<ISystem>();

	public static bool isInitSystem = false;

    public bool startSystemAtStartup;

	// Use this for initialization
	void Start ()
    {
        Application.targetFrameRate = 60;
        if (startSystemAtStartup)
        {
            StartSystemAsync();
        }
	}

    public void StartSystemAsync()
    {
		if (!isInitSystem) {
			isInitSystem = true;

            GameObject[] gos = Resources.LoadAll<GameObject>("Systems");

			foreach (var go in gos)
			{
				GameObject _go = Instantiate(go) as GameObject;
				ISystem _system = _go.GetComponent<ISystem>();
				if (_system != null)
				{
					systems.Add(_system);
					_system.StartSystem();
				}
				else
				{
					Destroy(_go);
				}
			}

			Resources.UnloadUnusedAssets();
		}
    }

    public float GetLoadingProgress()
    {
        if (systems == null || systems.Count == 0)
        {
            return 1;
        }

        float progression = 0;

        for (int i = 0; i < systems.Count; i++)
        {
            progression += systems[i].progress;
        }

        // E.g. two systems at 1 and 0.5 give 0.75; with no systems the method reports 1, so
        // loading counts as done.
        return progression / systems.Count;
    }

    public bool IsLoadingDone()
    {

        if (GetLoadingProgress() >= 1)
        {
            return true;
        }

        return false;
    }
}
