/*
 * Keeps a growable list of instances cloned from one prefab, each paired with an in-use flag. It
 * hands them out and takes them back by toggling SetActive instead of instantiating and
 * destroying. Create must run first. NewItem reuses the first free instance or grows the list,
 * RemoveItem and ClearItem free instances, and Dispose destroys them all.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemoryPool : IDisposable, IEnumerable {

	/// <summary>
	/// The pool checks active, not the GameObject's own state; every method sets both together.
	/// </summary>
	class Item
	{
		public bool active;
		public GameObject gameObject;
	}
	
	List<Item> table;
	GameObject original;
	
	public MemoryPool()
		: base()
	{
	}
	
	#region IEnumerable implementation

	/// <summary>
	/// Yields only in-use objects; items added during enumeration lie past the captured count and
	/// are skipped.
	/// </summary>
	public IEnumerator GetEnumerator ()
	{
		if (table == null)
			yield break;

		int count = table.Count;
		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];
			
			if (item.active)
				yield return item.gameObject;
		}
	}

	#endregion
	
	/// <summary>
	/// Destroys any instances from an earlier Create before building the new list, so calling it
	/// again replaces the pool.
	/// </summary>
	public void Create(GameObject _original, int count)
	{
		original = _original;
		
		Dispose();
		
		table = new List<Item>();
		for (int i = 0; i < count; ++i)
		{
			Item newItem = new Item();
			newItem.active = false;
			newItem.gameObject = (GameObject)GameObject.Instantiate(original);
			newItem.gameObject.SetActive(false);
			table.Add(newItem);
		}
	}
	/// <summary>
	/// Returns null only when there is no table; otherwise a free instance is reused in list order,
	/// or a new one is added, so the pool grows by one each time all are busy.
	/// </summary>
	public GameObject NewItem()
	{
		if (table == null)
			return null;
		int count = table.Count;
		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];		
			if (item.active == false)
			{
				item.active = true;
				item.gameObject.SetActive(true);
				return item.gameObject;
			}				
		}
		// 없는 경우 새로 만듬
		Item newItem = new Item();
		newItem.active = true;
		newItem.gameObject = (GameObject)GameObject.Instantiate(original);
		newItem.gameObject.SetActive(true);
		this.table.Add(newItem);
		return newItem.gameObject;
	}
	/// <summary>
	/// Matches by reference and frees the first match; objects not from this pool are ignored, and
	/// nothing is destroyed.
	/// </summary>
	public void RemoveItem(GameObject gameObject)
	{
		if (table == null || gameObject == null)
			return;
		
		int count = table.Count;
		
		
		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];

			if (item.gameObject == gameObject)
			{
				item.active = false;
				
				item.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	public void ClearItem()
	{
		if (table == null)
			return;
		
		int count = table.Count;
		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];
			if(item != null)
			{
				if(item.active == true)
				{
					item.active = false;
					item.gameObject.SetActive(false);
				}
			}
		}
		
	}
	
	public void Dispose()
	{
		if (table == null)
			return;
		
		int count = table.Count;
		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];
			
			GameObject.Destroy(item.gameObject);
		}
		
		// With table null, NewItem, RemoveItem, FindItem and ClearItem do nothing until Create
		// runs again.
		table = null;
	}

	/// <summary>
	/// Returns the in-use object nearest to _pos among those with x strictly between -8.3 and 8.3,
	/// or null if there is none. The &gt;= test gives ties to the later item, so distances 3, 2, 2
	/// pick the third.
	/// </summary>
	public GameObject FindItem(Vector3 _pos)
	{
		if (table == null)
			return null;
		
		int count = table.Count;

		float minDist = 0;
		float dist = 0;
		int curIndex = -1;
		GameObject retObj = null;

		for (int i = 0; i < count; ++i)
		{
			Item item = table[i];
			
			if(item != null)
			{
				if(item.active == true)
				{
					if(item.gameObject.transform.position.x > -8.3f)
					{
						if(item.gameObject.transform.position.x < 8.3f)
						{
							dist = (_pos - item.gameObject.transform.position).magnitude;
							if(curIndex == -1)
							{
								minDist = dist;
							}
							if(minDist >= dist)
							{
								curIndex = i;
								minDist = dist;
								retObj = item.gameObject;
							}
						}
					}
				}
			}
		}

		return retObj;
	}
}
