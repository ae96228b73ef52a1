/*
 * The first Instance read creates T through its parameterless constructor; later reads return that
 * same object.
 */
using UnityEngine;

public class SingletonTemplate<T> where T : class, new()
{
	protected static T m_instance;
    public static T Instance
    {
        get
        {
			if(m_instance == null)
				m_instance = System.Activator.CreateInstance<T>();
			return m_instance;
        }
    }
}
