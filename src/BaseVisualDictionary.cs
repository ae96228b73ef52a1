/*
 * Pools visual effect objects by string id, and clones a configured prefab only when every pooled
 * effect under that id is busy. Awake registers the dictionary with VisualSystem and creates one
 * empty list per configured id. GetEffect then reuses an inactive effect, or clones the prefab
 * under rootPosition and adds the clone to that id's list. Ids absent from infos never get a list,
 * so requests for them return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseVisualDictionary : MonoBehaviour
{
    [SerializeField]
    private Transform rootPosition;

    /// <summary>
    /// Keyed by id, each list holds every effect created for that id, active or not, and only
    /// grows.
    /// </summary>
    private Dictionary<string, List<VisualEffect>> dicts;

    [SerializeField]
    private VisualEffectInformation[] infos;

    [System.Serializable]
    private class VisualEffectInformation
    {
        public string id;
        public GameObject obj;
    }

    protected virtual void Awake()
    {
        VisualSystem.RegisterVisualEffect(this);
        dicts = new Dictionary<string, List<VisualEffect>>();
        foreach (var info in infos)
        {
            // Two entries with the same id in infos make Add throw here.
            dicts.Add(info.id, new List<VisualEffect>());
        }
    }

    /// <summary>
    /// Returns the first effect whose IsAvaiable is true (its object is inactive), or else a new
    /// clone. The as cast gives null when the stored effect is not a T, though a new clone is still
    /// pooled.
    /// </summary>
    public T GetEffect<T>(string id) where T : VisualEffect
    {
        if (dicts.ContainsKey(id))
        {
            var list = dicts[id];
            for(int i = 0; i < list.Count; i++){
                if (list[i].IsAvaiable)
                {
                    return list[i] as T;
                }
            }

            VisualEffectInformation info = GetVisualEffectInfo(id);
            if (info != null)
            {
                GameObject obj = GameObject.Instantiate(info.obj) as GameObject;
                VisualEffect effect = obj.GetComponent<VisualEffect>();
                // Parenting under rootPosition makes the local position passed to
                // VisualEffect.Spawn relative to it.
                effect.transform.SetParent(this.rootPosition);
                // Init caches the transform that Spawn needs, so it runs before the effect is
                // handed out.
                effect.Init();
                list.Add(effect);
                return effect as T;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Linear search in which the first entry with a matching id wins.
    /// </summary>
    private VisualEffectInformation GetVisualEffectInfo(string id)
    {
        foreach (var info in infos)
        {
            if (info.id.Equals(id))
            {
                return info;
            }
        }
        return null;
    }
}
