using UnityEngine;

public class SUGame : MonoBehaviour 
{
	static SUGame instance;

	[SerializeField] BaseSUUnit[] units;

	/// <summary>
	/// If accessed before any Awake, this finds the scene instance and initialises its units.
	/// </summary>
	public static SUGame Instance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.FindObjectOfType<SUGame>();
				instance.Init();
			}
			return instance;
		}
	}

	void Awake()
	{
		// The first instance wins and initialises the units (unless Instance already found and
		// initialised it); any later copy destroys its GameObject.
		if(instance == null)
		{
			instance = this;
			instance.Init();
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Init()
	{
		foreach(BaseSUUnit unit in units)
		{
			unit.Init();
		}
	}

	T _Get<T>() where T : BaseSUUnit
	{
		foreach(BaseSUUnit unit in units)
		{
			// Exact type match, so a subclass unit is not returned for its base type; null when
			// none matches.
			if(typeof(T).Equals(unit.GetType()))
				return unit as T;
		}
		return null;
	}

	public static T Get<T>() where T : BaseSUUnit
	{
		return Instance._Get<T>();
	}
}
