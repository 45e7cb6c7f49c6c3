/*
 * Inventory slot that shows an item sprite and reacts to taps. SetItem fills the slot, and OnItem
 * counts taps and, depending on ItemManager.ItemUp and this slot's UpCount, highlights the frame,
 * opens or closes the item's close-up screen and notifies BaseGameManager. ItemUsed empties the
 * slot again. Start caches the ItemManager and UpScreenGroup singletons that OnItem relies on, so
 * taps are expected only after Start.
 */
using UnityEngine;

public class ItemBox : BaseObject
{
    /// <summary>
    /// With ItemUp ON, First opens the close-up on the first tap and closes it on the second.
    /// Second highlights on the first tap, opens on the second and closes on the third. None only
    /// counts taps.
    /// </summary>
    public enum UpCount
    { 
        First,

        Second,

        None
    }

    [SerializeField]
    UpCount upcount = UpCount.Second;

    [SerializeField]
    UISprite item;

    [SerializeField]
    UISprite active_frame;

    /// <summary>値 あるかどうか</summary>
    public bool IsItem { get; private set; }

    /// <summary>名前 取得</summary>
    public string ItemName 
    {
        get { return item != null ? item.spriteName : string.Empty; }
    }

    Color initcolor;

    /// <summary>強調 あるかどうか</summary>
    public bool IsActiveFrame 
    {
        get { return active_frame.cachedGameObject.activeSelf; }
        set { active_frame.SetActive(value); }
    }

    /// <summary>アップスクリーン 取得</summary>
    public GameObject UpObj { get; private set; }

    public string UpScreenName 
    {
        get {
            return UpObj != null ? UpObj.name : string.Empty;
        }
    }

    /// <summary>タップカウント</summary>
    public int TapCount { get; private set; }

    ItemManager itemmanager;

    UpScreenGroup upscreen;

    public UpCount GetUpCount {
        get { return upcount; }
    }

    protected override void Awake ()
    {
        base.Awake();
    }

    void Start()
    {
        itemmanager = ItemManager.Instance;
        upscreen = UpScreenGroup.Instance;
    }

    /// <summary>初期化</summary>
    public void Init()
    {
        // This resets the tap count, hides the frame and clears the Session flag keyed by the
        // current sprite name.
        TapCount = 0;
        IsActiveFrame = false;
        Session.SetBoolean(ItemName, false);
    }

    /// <summary>アイテムがヒットした時</summary>
    public void OnItem()
    {
        // Taps on an empty slot are ignored entirely, so the tap count does not change.
        if(item == null || IsItem == false)
        {
            return;
        }

        TapCount++;

        // ItemActiveCheck may reset the previously tapped slot and hides every frame, including
        // this one's, so it runs before the switch below turns this slot's frame back on.
        if(ItemManager.Instance != null)
        {
            ItemManager.Instance.ItemActiveCheck(this);
        }


        switch(itemmanager.ItemUp)
        {
            case ItemManager.ItemUpScreen.ON:
                switch(upcount)
                {
                    case UpCount.First:
                        if(TapCount == 1)
                        {
                            AudioController.Play("タップ");
                            IsActiveFrame = true;
                            upscreen.OnUpScreen(UpObj);
                            BaseGameManager.Instance.ItemUpScreen(this);
                        }
                        else if (TapCount == 2)
                        {
                            AudioController.Play("閉じる");
                            IsActiveFrame = false;
                            if(ItemManager.Instance != null)
                            {
                                ItemManager.Instance.ItemInit(this);
                            }
                            TapCount = 0;
                            // The close-up is closed only when the one on screen belongs to this
                            // slot, because another slot may have replaced it.
                            if (upscreen.NowUpScreenName == UpScreenName)
                            {
                                upscreen.OnUpScreenClose();
                                TextWindow.Instance.OnTextWindowClose();
                            }
                        }
                        break;

                    case UpCount.Second:
                        if (TapCount == 1)
                        {
                            AudioController.Play("タップ");
                            IsActiveFrame = true;
                        }
                        else if (TapCount == 2)
                        {
                            AudioController.Play("タップ");
                            IsActiveFrame = false;
                            upscreen.OnUpScreen(UpObj);
                            BaseGameManager.Instance.ItemUpScreen(this);
                        }
                        else if (TapCount == 3)
                        {
                            AudioController.Play("閉じる");
                            if (ItemManager.Instance != null)
                            {
                                ItemManager.Instance.ItemInit(this);
                            }
                            TapCount = 0;
                            if (upscreen.NowUpScreenName == UpScreenName)
                            {
                                upscreen.OnUpScreenClose();
                                TextWindow.Instance.OnTextWindowClose();
                            }
                        }
                        break;

                    case UpCount.None:
                        break;
                }
                break;

            case ItemManager.ItemUpScreen.OFF:
                // With ItemUp OFF, taps only toggle the highlight: tap 1 shows it and tap 2 hides
                // it and restarts the count.
                if (TapCount == 1)
                {
                    IsActiveFrame = true;
                }
                else if (TapCount == 2)
                {
                    TapCount = 0;
                    IsActiveFrame = false;
                }
              break;
        }
       
        // This runs on every tap of a filled slot, whatever the mode.
        BaseGameManager.Instance.OnItem(this);
    }

    public void SetItem(GameObject obj, GameObject upobj)
    {
        // The picked-up object is deactivated before its name is read. The name comes from
        // tk2dSprite, SpriteRenderer or UI2DSprite, checked in that order, and is empty when none
        // is present.
        obj.SetActive(false);

        var dbsprite = obj.GetComponent<tk2dSprite>();
        var sprite = obj.GetComponent<SpriteRenderer>();
        var ui2d = obj.GetComponent<UI2DSprite>();

        string objname = string.Empty;
        if(dbsprite != null)
        {
            objname = dbsprite.GetCurrentSpriteDef().name;
        }
        else if(sprite != null)
        {
            objname = sprite.sprite.name;
        }
        else if(ui2d != null)
        {
            objname = ui2d.sprite2D.name;
        }

        // Swapping the object-sprite prefix for the item one turns the world sprite name into the
        // matching item icon name.
        objname = objname.Replace("オブジェ", "アイテム");
        SetItem(objname, upobj);
    }

    public void SetItem(string itemname, GameObject upobj, bool getsound = true)
    {
        if (getsound)
        {
            // The sound plays and UpObj is replaced even when the name is rejected below.
            AudioController.Play("アイテムゲット");
        }
        UpObj = upobj;

        // The slot is filled only for a non-empty name that exists in the atlas; otherwise IsItem
        // keeps its old value.
        if(!string.IsNullOrEmpty(itemname) && item.atlas.GetSprite(itemname) != null)
        {
            item.spriteName = itemname;

            IsItem = true;
        }
    }

    /// <summary>アイテムを使用された時</summary>
    public void ItemUsed()
    {
        if(item == null)
        {
            return;
        }

        // Init runs before the sprite is swapped, so the Session flag it clears is keyed by the
        // item's name and not by the empty-slot sprite.
        Init();
        UpObj = null;
        IsItem = false;
        item.spriteName = "UI(アイテムボックス・オフ)";
    }

    /// <summary>
    /// Unlike ItemUsed, this keeps the item and only resets the tap count and the highlight.
    /// </summary>
    public void ItemUsedToFrame()
    {
        if (item == null)
        {
            return;
        }

        Init();
    }
}
