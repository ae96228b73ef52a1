/*
 * Reusable Unity component counted as available while its GameObject is inactive; Clear
 * deactivates it to free it again.
 */
using UnityEngine;
// Factory对象
public class FactoryInstance : MonoBehaviour
{
    public  virtual bool isAvaiable{
        get{ 
            // An inactive parent object also makes this true, even if this object itself is
            // active.
            return !this.gameObject.activeInHierarchy;
        }
    }
    public virtual void Init()
    {
    }

    public virtual void Clear()
    {
        this.gameObject.SetActive(false);
    }
}
