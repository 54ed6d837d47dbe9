using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter's props (weapons, parts that come and go), found by name. Moves show, hide and
/// scale them; Reset puts them back as they start in a context.
/// </summary>
public class PropsController : MonoBehaviour
{
    [Serializable]
    public class Prop
    {
        public string Name;
        public GameObject Object;

        /// <summary>
        /// The contexts in which the prop starts shown.
        /// </summary>
        public PropInitFlags ShownOn;

        public Vector3 Scale = Vector3.one;
    }

    public List<Prop> Props = new List<Prop>();

    /// <summary>
    /// requester is the move event that asks.
    /// </summary>
    public void SetActive(string propName, bool active, object requester)
    {
        Prop prop = Find(propName);
        if (prop != null)
        {
            prop.Object.SetActive(active);
        }
    }

    public void SetScale(string propName, float scaleFactor)
    {
        Prop prop = Find(propName);
        if (prop != null)
        {
            prop.Object.transform.localScale = prop.Scale * scaleFactor;
        }
    }

    public void Reset(PropInitFlags context)
    {
        foreach (Prop prop in Props)
        {
            prop.Object.SetActive((prop.ShownOn & context) != 0);
            prop.Object.transform.localScale = prop.Scale;
        }
    }

    private Prop Find(string propName)
    {
        return Props.Find(p => p.Name == propName);
    }
}
