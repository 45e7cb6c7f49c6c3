using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Same grouping logic as StageGroup, but per component and with no fallback location.
/// </summary>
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

	public void Init()
	{
		Transform transform = base.transform;
		grouplist.Clear();
		foreach (Transform item in from t in transform.Cast<Transform>()
			orderby t.name
			select t)
		{
			AddList(item);
			foreach (Transform item2 in from t in item.Cast<Transform>()
				orderby t.name
				select t)
			{
				AddList(item2);
				foreach (Transform item3 in from t in item2.Cast<Transform>()
					orderby t.name
					select t)
				{
					AddList(item3);
				}
			}
		}
	}

	private void AddList(Transform obj)
	{
		StageEventGroup component = obj.GetComponent<StageEventGroup>();
		if (!(component == null))
		{
			component.Init();
			if (!grouplist.Contains(component))
			{
				grouplist.Add(component);
			}
		}
	}

	/// <summary>
	/// Builds location -&gt; ID lists like StageGroup, then logs each pair.
	/// </summary>
	private void InitLocation()
	{
		int num = 0;
		List<IGrouping<string, StageEventGroup>> list = grouplist.GroupBy((StageEventGroup g) => g.Location).ToList();
		foreach (IGrouping<string, StageEventGroup> item in list)
		{
			List<int> list2 = new List<int>();
			foreach (StageEventGroup item2 in item)
			{
				list2.Add(num);
				num++;
			}
			if (!locationlist.ContainsKey(item.Key))
			{
				locationlist.Add(item.Key, list2);
			}
			else
			{
				locationlist[item.Key] = list2;
			}
		}
		foreach (KeyValuePair<string, List<int>> item3 in locationlist)
		{
			foreach (int item4 in item3.Value)
			{
				Debug.Log(item3.Key + "=" + item4);
			}
		}
	}

	public void SetLocation(string key)
	{
		if (!locationlist.ContainsKey(key))
		{
			// An unknown key leaves the previous location in place.
			Debug.Log("[" + key + "]そんな場所はないよー！");
		}
		else
		{
			locationname = key;
		}
	}

	public void EventGroupActive(int id)
	{
		// Throws if no group has been made current through FirstEventGroupActive.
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
		// Only the first call sets nowobj; later calls hide everything.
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
		string result = string.Empty;
		// Ids past the end give a placeholder tag; negative ids throw.
		if (id < grouplist.Count)
		{
			result = grouplist[id].Tag;
		}
		else
		{
			result = "バグです";
		}
		return result;
	}
}
