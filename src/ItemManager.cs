/*
 * Singleton that owns the item slots. Awake collects the ItemBox children of itembox_obj in name
 * order, plus a DollResonance among them. The OnItemGet methods put a new item into the first
 * empty slot, and ItemUsed, ItemUsedToFrame and Synthesis act on slots by item name. previtem,
 * kept by ItemActiveCheck and ItemInit, remembers the last tapped slot so that tapping another
 * slot resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemManager : Singleton<ItemManager> 
{
    public enum ItemUpScreen
    {
        ON,
        OFF
    }

    [SerializeField]
    ItemUpScreen item_upscreen;

    /// <summary>ドールレジスタンス 取得</summary>
    public DollResonance ResonanceLight { get; private set; }

    /// <summary>アイテムボックス　親 取得</summary>
    [SerializeField]
    Transform itembox_obj;

    List<ItemBox> itembox_list = new List<ItemBox>();

    public ItemUpScreen ItemUp {
        get { return item_upscreen; }
    }

    void Awake()
    {     
        // The sort compares name strings, so "Box10" comes before "Box2"; this order decides which
        // empty slot fills first.
        foreach (var t in itembox_obj.Cast<Transform>().OrderBy(t => t.name))
        {
            var itembox = t.GetComponent<ItemBox>();
            if (itembox != null)
            {
                itembox_list.Add(itembox);
            }

            var lightobj = t.GetComponent<DollResonance>();
            if (lightobj != null)
            {
                // When several children carry a DollResonance, the last one in name order is kept.
                ResonanceLight = lightobj;
            }
        }
    }

    public void Init()
    {

    }
    
    public void OnItemGet(GameObject obj, GameObject upobj)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            // Only the first empty slot is filled. A null object, or having no empty slot, leaves
            // everything unchanged.
            if (!itembox_list[i].IsItem && obj != null)
            {
                itembox_list[i].SetItem(obj, upobj);
                break;
            }
        }
    }

    public void OnItemGetToString(GameObject obj, string upobjname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem && obj != null)
            {
                var upscreen = UpScreenGroup.GetUpScreenObj(upobjname);
                itembox_list[i].SetItem(obj, upscreen);
                break;
            }
        }
    }


    /// <summary>二つのStringでアイテム取得</summary>
    public void OnItemGetTwoString(string itemname, string upobjname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem)
            {
                // The close-up object is looked up only once an empty slot has been found.
                var upscreen = UpScreenGroup.GetUpScreenObj(upobjname);
                itembox_list[i].SetItem(itemname, upscreen, true);
                break;
            }
    
        }
    }

    /// <summary>二つのStringでアイテム取得</summary>
    public void OnItemGetTwoStringToSound(string itemname, string upobjname, bool getsound = false)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem)
            {
                var upscreen = UpScreenGroup.GetUpScreenObj(upobjname);
                itembox_list[i].SetItem(itemname, upscreen, getsound);
                break;
            }

        }
    }

    ItemBox previtem;

    /// <summary>
    /// Every slot whose name matches any of the given names is emptied, so duplicates are all
    /// cleared, and an empty argument list does nothing.
    /// </summary>
    public void ItemUsed(params string[] itemname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            for (int j = 0; j < itemname.Length; j++)
            {
                if (itembox_list[i].ItemName == itemname[j])
                {
                    itembox_list[i].ItemUsed();
                }
            }
        }

    }

    public void ItemUsedToFrame(params string[] itemname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            for (int j = 0; j < itemname.Length; j++)
            {
                if (itembox_list[i].ItemName == itemname[j])
                {
                    itembox_list[i].ItemUsedToFrame();
                }
            }
        }
    }


    /// <summary>素材のアイテムを渡してアイテムボックスから削除</summary>
    public void Synthesis(params string[] itemname)
    {
        ItemUsed(itemname);
    }

    /// <summary>
    /// The first call only records nowitem. Later, if slot A was tapped at least once and slot B is
    /// now tapped, A is reset and previtem becomes B. If A's count is 0, previtem stays A. In every
    /// case past the early return, each slot's Session flag and frame are cleared.
    /// </summary>
    public void ItemActiveCheck(ItemBox nowitem)
    {
        if(previtem == null)
        {
            previtem = nowitem;
        }

        if (previtem == nowitem)
        {
            return;
        }

        for (int i = 0; i < itembox_list.Count; i++)
        {
            if(previtem != null)
            { 
                if (previtem == itembox_list[i] && previtem != nowitem)
                {
                    if (previtem.TapCount >= 1)
                    {
                        previtem.Init();
                        previtem = nowitem;
                    }
                }
            }

            Session.SetBoolean(itembox_list[i].ItemName, false);
            itembox_list[i].IsActiveFrame = false;
        }
    }

    public void ItemInit(ItemBox nowitem)
    {
        // Only the slot recorded as previtem is reset here, and it is then forgotten so the next
        // tap starts fresh.
        if(nowitem == previtem)
        {
            previtem.Init();
            previtem = null;
        }
    }

    public void ItemCountInit()
    {
        // Slots are reset once they reach their open threshold: one tap for First and two for
        // Second. Slots with None are never reset here.
        for (int i = 0; i < itembox_list.Count; i++)
        {
            switch (itembox_list[i].GetUpCount)
            {
                case ItemBox.UpCount.First:
                    if (itembox_list[i].TapCount >= 1)
                    {
                        itembox_list[i].Init();
                    }
                    break;

                case ItemBox.UpCount.Second:
                    if (itembox_list[i].TapCount >= 2)
                    {
                        itembox_list[i].Init();
                    }
                    break;
            }

        }
    }


}
