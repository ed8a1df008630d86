/*
 * Shows a cargo fill level by toggling child objects: scan caches them once, and set_ratio
 * switches on the leading share of them for a 0 to 1 ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class cargo : MonoBehaviour
{
    public cargo_type type;
    public MeshRenderer floater;
    public List<GameObject> list;
    public void scan()
    {
        if (list == null)
        {
            list = new List<GameObject>();
        }
        else
        {
            return;
        }
        int count = this.transform.childCount;
        for(int i=0; i < count; i++)
        {
            this.list.Add(transform.GetChild(i).gameObject);
        }
    }
    public void set_ratio(float ratio)
    {
        int count = this.list.Count;
        float r = 0.0f;
        for (int i = 0; i < count; i++)
        {
            // Child i shows when i/count <= ratio. With 4 children and ratio 0.5, children 0 to 2
            // show, and child 0 shows even at ratio 0.
            r = (float) i / (float) count;
            if (r <= ratio)
            {
                this.list[i].gameObject.SetActive(true);
            }
            else
            {
                this.list[i].gameObject.SetActive(false);
            }
        }
    }
}
