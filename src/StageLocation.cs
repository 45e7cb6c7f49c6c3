/*
 * Keeps a list of StageEventGroup views gathered from its hierarchy, numbers them by location and
 * switches which one is shown. It follows the same lookup and switching rules as StageGroup, but
 * as a per-object component with no Location string.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class StageLocation : MonoBehaviour
{
	[SerializeField]
	private List<StageEventGroup> grouplist = new List<StageEventGroup>();

	private Dictionary<string, List<int>> locationlist = new Dictionary<string, List<int>>();

	private string locationname;

	private GameObject nowobj;

	public List<StageEventGroup> GroupList
	{
		get
		{
			return grouplist;
		}
	}

	public GameObject ObjColl
	{
		get;
		private set;
	}

	/// <summary>
	/// Collects groups up to three levels deep in name order, calling Init on each group found.
	/// </summary>
	public void Init()
	{
		grouplist.Clear();
		foreach (Transform child in from t in base.transform.Cast<Transform>()
			orderby t.name
			select t)
		{
			AddList(child);
			foreach (Transform grandchild in from t in child.Cast<Transform>()
				orderby t.name
				select t)
			{
				AddList(grandchild);
				foreach (Transform greatgrandchild in from t in grandchild.Cast<Transform>()
					orderby t.name
					select t)
				{
					AddList(greatgrandchild);
				}
			}
		}
	}

	private void AddList(Transform obj)
	{
		StageEventGroup group = obj.GetComponent<StageEventGroup>();
		if (group != null)
		{
			group.Init();
			if (!grouplist.Contains(group))
			{
				grouplist.Add(group);
			}
		}
	}

	private void InitLocation()
	{
		// IDs run in grouping order rather than grouplist order: A,B,A gives A=[0,1] and B=[2].
		int nextid = 0;
		foreach (IGrouping<string, StageEventGroup> location in grouplist.GroupBy((StageEventGroup g) => g.Location))
		{
			List<int> ids = new List<int>();
			foreach (StageEventGroup group in location)
			{
				ids.Add(nextid);
				nextid++;
			}
			if (!locationlist.ContainsKey(location.Key))
			{
				locationlist.Add(location.Key, ids);
			}
			else
			{
				locationlist[location.Key] = ids;
			}
		}
		// Logs each location and ID pair.
		foreach (KeyValuePair<string, List<int>> pair in locationlist)
		{
			foreach (int id in pair.Value)
			{
				Debug.Log(pair.Key + "=" + id);
			}
		}
	}

	public void SetLocation(string key)
	{
		// An unknown key is logged and the previous location is kept.
		if (!locationlist.ContainsKey(key))
		{
			Debug.Log("[" + key + "]そんな場所はないよー！");
		}
		else
		{
			locationname = key;
		}
	}

	public void EventGroupActive(int id)
	{
		// Requires FirstEventGroupActive to have set nowobj first.
		nowobj.SetActive(false);
		nowobj = grouplist[id].CacheGameObject;
		nowobj.SetActive(true);
	}

	public void FirstEventGroupActive(int id)
	{
		foreach (StageEventGroup group in grouplist)
		{
			if (group.CacheGameObject.activeSelf)
			{
				group.CacheGameObject.SetActive(false);
			}
		}
		// Group id is shown only when nothing has been shown before.
		if (nowobj == null)
		{
			nowobj = grouplist[id].CacheGameObject;
			nowobj.SetActive(true);
		}
	}

	public GameObject GetStageObject(string objname)
	{
		for (int i = 0; i < grouplist.Count; i++)
		{
			for (int j = 0; j < grouplist[i].EventList.Count; j++)
			{
				GameObject cacheGameObject = grouplist[i].EventList[j].CacheGameObject;
				if (cacheGameObject.name == objname)
				{
					return cacheGameObject;
				}
			}
		}
		return null;
	}

	public string StageTag(int id)
	{
		string stagetag = string.Empty;
		// Out-of-range ids return a fixed marker string; negative ids throw.
		if (id < grouplist.Count)
		{
			stagetag = grouplist[id].Tag;
		}
		else
		{
			stagetag = "バグです";
		}
		return stagetag;
	}
}
