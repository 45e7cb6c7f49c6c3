/*
 * Scene-wide registry of the StageEventGroup views. Awake finds the ObjColl child, indexes the
 * groups by location and resets their anchors; the Active and Get methods then switch which group
 * is shown and search groups by location, tag or object name. nowobj holds the shown group's
 * object and locationname the location read by the location-ID getters, so ActiveStage or
 * FirstEventGroupActive must run before EventGroupActive. The static methods forward to the
 * singleton instance.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class StageGroup : Singleton<StageGroup>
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

	public static int GroupListCount
	{
		get
		{
			return Singleton<StageGroup>.Instance.grouplist.Count;
		}
	}

	public GameObject ObjColl
	{
		get;
		private set;
	}

	public Dictionary<string, List<int>> LocationList
	{
		get
		{
			return locationlist;
		}
	}

	/// <summary>
	/// Throws unless Awake found a child tagged ObjColl.
	/// </summary>
	public bool IsObjColl
	{
		get
		{
			return ObjColl.activeSelf;
		}
		set
		{
			ObjColl.SetActive(value);
		}
	}

	/// <summary>
	/// Set by _StageTag and _EventGroupActive to the group's location and tag joined by a fixed
	/// separator.
	/// </summary>
	public string Location
	{
		get;
		private set;
	}

	private void Awake()
	{
		foreach (Transform child in from t in base.transform.Cast<Transform>()
			orderby t.name
			select t)
		{
			// The first matching child in name order wins.
			if (child.tag == "ObjColl" && ObjColl == null)
			{
				ObjColl = child.gameObject;
			}
		}
		// Works on the list as serialized, since Init is not called here; Init refills grouplist
		// and calls Init on every group it finds, even on groups already listed.
		InitLocation();
		AnchorInit();
	}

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

	private void AnchorInit()
	{
		for (int i = 0; i < grouplist.Count; i++)
		{
			grouplist[i].AnchorInit();
		}
	}

	public static void FirstEventGroupActive(int id)
	{
		Singleton<StageGroup>.Instance._FirstEventGroupActive(id);
	}

	public static void EventGroupActive(int id)
	{
		Singleton<StageGroup>.Instance._EventGroupActive(id);
	}

	public static GameObject GetStage(string locationname, string stagetag)
	{
		return Singleton<StageGroup>.Instance._GetStage(locationname, stagetag);
	}

	public static GameObject GetStageObject(string objname)
	{
		return Singleton<StageGroup>.Instance._GetStageObject(objname);
	}

	public static string StageTag(int id)
	{
		return Singleton<StageGroup>.Instance._StageTag(id);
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
		// IDs are the groups' grouplist indexes: A,A,B gives A=[0,1] and B=[2], and A,B,A gives
		// A=[0,2] and B=[1].
		foreach (IGrouping<string, StageEventGroup> location in grouplist.GroupBy((StageEventGroup g) => g.Location))
		{
			List<int> ids = new List<int>();
			foreach (StageEventGroup group in location)
			{
				ids.Add(grouplist.IndexOf(group));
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
		SetLocation(string.Empty);
	}

	/// <summary>
	/// This getter and the ones below read the current location's list and throw if locationname is
	/// not a key.
	/// </summary>
	public List<int> GetLocation()
	{
		return locationlist[locationname];
	}

	public int GetLocationMaxID()
	{
		int index = locationlist[locationname].Count - 1;
		return locationlist[locationname][index];
	}

	public int GetLocationMinID()
	{
		return locationlist[locationname][0];
	}

	/// <summary>
	/// id is a position in the location's list, not a group index: for A=[0,2], GetLocationID(1)
	/// returns 2.
	/// </summary>
	public int GetLocationID(int id)
	{
		return locationlist[locationname][id];
	}

	public void SetLocation(string key)
	{
		if (!locationlist.ContainsKey(key))
		{
			if (!string.IsNullOrEmpty(key))
			{
				Debug.Log("[" + key + "]そんな場所はないよー！");
			}
			// Unknown or empty keys fall back to the first key the dictionary enumerates; with no
			// keys at all, locationname keeps its old value.
			using (Dictionary<string, List<int>>.KeyCollection.Enumerator enumerator = locationlist.Keys.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					locationname = enumerator.Current;
				}
			}
		}
		else
		{
			locationname = key;
		}
	}

	/// <summary>
	/// Returns the index of the shown group, or 0 when none is shown, which is also the result for
	/// group 0.
	/// </summary>
	public int NowStageID()
	{
		for (int i = 0; i < grouplist.Count; i++)
		{
			if (nowobj != null && nowobj == grouplist[i].CacheGameObject)
			{
				return i;
			}
		}
		return 0;
	}

	public void ActiveStage(string locationkey, string stagetag)
	{
		if (nowobj != null)
		{
			nowobj.SetActive(false);
		}
		// Every group is shown or hidden here; if several match, the last one becomes nowobj.
		for (int i = 0; i < grouplist.Count; i++)
		{
			bool active = grouplist[i].Location == locationkey && grouplist[i].Tag == stagetag;
			grouplist[i].CacheGameObject.SetActive(active);
			if (active)
			{
				nowobj = grouplist[i].CacheGameObject;
				locationname = grouplist[i].Location;
				// Called only to update Location; the returned tag is discarded.
				_StageTag(i);
			}
		}
	}

	public void ActiveStage(string stagetag)
	{
		if (nowobj != null)
		{
			nowobj.SetActive(false);
		}
		for (int i = 0; i < grouplist.Count; i++)
		{
			bool active = grouplist[i].Tag == stagetag;
			grouplist[i].CacheGameObject.SetActive(active);
			if (active)
			{
				nowobj = grouplist[i].CacheGameObject;
				locationname = grouplist[i].Location;
				_StageTag(i);
			}
		}
	}

	private void _EventGroupActive(int id)
	{
		// Needs a shown group, set earlier by ActiveStage or FirstEventGroupActive, or this
		// throws.
		nowobj.SetActive(false);
		nowobj = grouplist[id].CacheGameObject;
		nowobj.SetActive(true);
		Location = PublicMethod.StringBuild(grouplist[id].Location, "の", grouplist[id].Tag);
	}

	private void _FirstEventGroupActive(int id)
	{
		foreach (StageEventGroup group in grouplist)
		{
			if (group.CacheGameObject.activeSelf)
			{
				group.CacheGameObject.SetActive(false);
			}
		}
		// All groups are hidden above, but group id is shown only when nothing has been shown yet.
		if (nowobj == null)
		{
			nowobj = grouplist[id].CacheGameObject;
			nowobj.SetActive(true);
		}
	}

	private GameObject _GetStage(string locationname, string stagetag)
	{
		for (int i = 0; i < grouplist.Count; i++)
		{
			if (grouplist[i].Location == locationname && grouplist[i].Tag == stagetag)
			{
				return grouplist[i].CacheGameObject;
			}
		}
		return null;
	}

	private GameObject _GetStageObject(string objname)
	{
		for (int i = 0; i < grouplist.Count; i++)
		{
			for (int j = 0; j < grouplist[i].EventList.Count; j++)
			{
				GameObject cacheGameObject = grouplist[i].EventList[j].CacheGameObject;
				// Logs the name of each object visited until a match.
				Debug.Log("name------>" + cacheGameObject.name);
				if (cacheGameObject.name == objname)
				{
					return cacheGameObject;
				}
			}
		}
		return null;
	}

	private string _StageTag(int id)
	{
		string stagetag = string.Empty;
		// Out-of-range ids return a fixed marker string and leave Location unchanged; negative ids
		// throw.
		if (id < grouplist.Count)
		{
			stagetag = grouplist[id].Tag;
			Location = PublicMethod.StringBuild(grouplist[id].Location, "の", grouplist[id].Tag);
		}
		else
		{
			stagetag = "バグです";
		}
		return stagetag;
	}
}
