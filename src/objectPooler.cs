using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// attached to an empty container, pull up list and then access is corresponding
/// objects when you need them 
/// </summary>
public class objectPooler : MonoBehaviour {
	public int amountToPool;
	public List<GameObject> pool;
	GameObject objectToPool;
	public bool shouldExpand=false;
	public FloatingObject fo;
	public GameObject[] extras;
	public float size;

    /// <summary>
    /// Size is the depth of the box collider when there is one, and stays at its editor value
    /// otherwise.
    /// </summary>
    void Awake()
    {
		BoxCollider c = GetComponent<BoxCollider>();
		if (c != null)
			size = c.size.z;
    }
    void Start () {
	}

    void OnDisable()
    {
    }

	/// <summary>
	/// generates the amount of objects set up in the editor 
	/// </summary>
	public void allocate()
	{
		// The pool copies its own game object, so the template itself stays out of the list and is
		// never handed out.
		objectToPool = this.gameObject;

		pool = new List<GameObject>();
		if (fo != null)
		{
			fo.water = GameManager.instance.water;
		}
		for (int i = 0; i < amountToPool; i++)
		{
			GameObject obj = Instantiate(objectToPool);
			obj.SetActive(false);
			pool.Add(obj);
			// Parenting under the manager keeps all copies together regardless of which container
			// holds the template.
			obj.transform.parent = ObjectManager.instance.transform;
		}
	}

	/// <summary>
	/// reutrns an object that is inactive if expand is true then it will expand the list
	/// if their arent enough otherwise it returns null
	/// </summary>
	/// <returns></returns>
	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			if (!pool[i].activeSelf)
			{
                pool[i].SetActive(true);
				return pool[i];
			}
		}
		// Grown copies are not parented under the manager, unlike allocated ones.
		if (shouldExpand)
		{
			GameObject obj = Instantiate(objectToPool);
			obj.SetActive(true);
			pool.Add(obj);

			return obj;
		}

		// Callers must handle null when every copy is active and the pool cannot grow.
		return null;
	}
}
