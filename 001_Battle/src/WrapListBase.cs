/*
 * Shows a long vertical NGUI list using only displayItemCount item objects, reusing them as the
 * view scrolls. InitList reads the scroll view and panel from this object, and SettingList sizes a
 * layout widget and collider to the full list height. InitItem then creates the items under that
 * widget. Each frame, Update compares the scroll offset with beforeIndex and moves the first item
 * to the end or the last to the front, one slot at a time. PreUpdateItem hides items outside
 * 0..TotalItemPoint-1 and passes the rest to the virtual SetItemData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MasterDataTable;

public class WrapListBase : MonoBehaviour
{
    /// <summary>
    /// 生成するアイテムの参照
    /// </summary>
    private int tableId;

    /// <summary>
    /// ScrollView
    /// </summary>
    UIScrollView scrollview;

    /// <summary>
    /// ScrollBar
    /// </summary>
    UIScrollBar loopScrollBar;

    /// <summary>
    /// Scrollするパネル
    /// </summary>
    UIPanel panel;
    /// <summary>
    /// アイテムに付けるスクリプト(WrapItemBase)のコンポーネント名
    /// </summary>
    string AlwaysSmooth;

    /// <summary>
    /// リストの全体数
    /// </summary>
    [SerializeField]
    private int TotalItemPoint = 0;
    /// <summary>
    /// 1個当たりの縦BOX.
    /// </summary>
    [SerializeField]
    float itemVerticalDistance;

    /// <summary>
    /// layout の大きさ 横
    /// </summary>
    [SerializeField]
    float layoutSizeX;

    /// <summary>
    /// 先頭に表示しているアイテムの番号.
    /// </summary>
    [SerializeField]
    int index = 0;

    [SerializeField]
    float resetLocalPositionY = 0;

    [SerializeField]
    UIWidget layoutWight;

    /// <summary>
    /// 画面に表示するアイテム数. 縦に並べるアイテム、横に並べるアイテムの場合は行・列
    /// </summary>
    [SerializeField]
    private int displayItemCount = 10;

    public List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Scroll distance from the position saved at init; it is 0 before scrolling and falls as the
    /// content moves up.
    /// </summary>
    private float localPositionY
    {
        get
        {
            if (scrollview != null)
            {
                return -scrollview.transform.localPosition.y + resetLocalPositionY;
            }
            return (0);
        }
    }

    private bool isInited = false;

    /// <summary>
    /// 残りブレ幅
    /// </summary>
    private float beforeIndex = 0;

    /// <summary>
    /// 初期化. 必ず呼んでください.
    /// </summary>
    /// <param name="tableId">生成するアイテムのID(アイテム表の)</param>
    /// <param name="itemVerticalDistance">アイテム1個当たりの縦サイズ</param>
    /// <param name="layoutSizeX">layout 当たりの横サイズ</param>
    /// <param name="TotalItemPoint">表示するアイテムの数</param>
    public void InitList(UIScrollBar scrollBar, int tableId, float itemVerticalDistance, float layoutSizeX, string AlwaysSmooth, int TotalItemPoint)
    {
        this.isInited = false;
        // 必須項目の初期化は先に行ってください
        // 表示用UIを作成するScrollView上でのPositionを取得しておく
        this.loopScrollBar = scrollBar;
        this.tableId = tableId;
        this.AlwaysSmooth = AlwaysSmooth;
        this.TotalItemPoint = TotalItemPoint;

        this.itemVerticalDistance = itemVerticalDistance;
        this.layoutSizeX = layoutSizeX;


        this.scrollview = this.gameObject.GetComponent<UIScrollView>();

        this.panel = this.gameObject.GetComponent<UIPanel>();

        // Stored before SettingList and InitItem, which reset the panel to this value and measure
        // scrolling from it.
        this.resetLocalPositionY = this.scrollview.transform.localPosition.y;
        this.panel.clipOffset = new Vector2(this.panel.clipOffset.x, 0);

        this.SettingList();

        this.InitItem();
        // An empty list leaves isInited false, so Update does nothing until UpdateTotalItem.
        if (this.TotalItemPoint == 0)
        {
            return;
        }
        else
        {
            // 初期化完了
            this.isInited = true;
            this.UpdateRender();
        }
    }

    /// <summary>
    /// Restarts itself after each delay, so alpha switches between 0.99 and 1 about every 0.1 s
    /// while this object runs coroutines.
    /// </summary>
    void UpdateRender()
    {
        panel.alpha = 0.99f;
        StartCoroutine(
            DelaySomeSecond(0.1f, () =>
            {
                panel.alpha = 1;
                UpdateRender();
            })
            );
    }
    IEnumerator DelaySomeSecond(float time, Action onFinish)
    {
        yield return new WaitForSeconds(time);
        if (onFinish != null)
        {
            onFinish();
        }
        yield break;
    }

    public void UpdateTotalItem(int TotalItemPoint)
    {
        this.isInited = false;
        this.TotalItemPoint = TotalItemPoint;
        this.SettingList();
        // SettingList runs first because ReloadData relies on the resized layout.
        this.ReloadData();
        this.isInited = true;
    }

    /// <summary>
    /// 表示UIを生成する.
    /// </summary>
    private void InitItem()
    {
        // 画面内に表示されるリストの個数を生成する。
        for (int i = 0; i < this.displayItemCount; i++)
        {
            GameObject item = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(this.tableId);

            item.transform.parent = this.layoutWight.transform;
            item.transform.localScale = Vector3.one;
            // Slot i is centred half an item below its top edge; with a distance of 100, item 2
            // sits at y = -250.
            item.transform.localPosition = new Vector3(0, (-this.itemVerticalDistance * i) - this.itemVerticalDistance / 2, 0); // 複数行の場合は+ (iが列) * layoutの高さ
            this.itemList.Add(item);

            item.gameObject.SetActive(true);
            this.PreUpdateItem(i, item);
        }
    }

    /// <summary>
    /// リストの初期設定
    /// レイアウトの設定
    /// </summary>
    private void SettingList()
    {
        this.panel.transform.localPosition = new Vector3(this.panel.transform.localPosition.x, this.resetLocalPositionY, 0);
        this.panel.clipOffset = new Vector2(this.panel.clipOffset.x, 0);

        // アイテムが4個以下ならドラッグを無効にする
        if (TotalItemPoint <= 4)
        {
            scrollview.disableDragIfFits = true;
        } else
        {
            scrollview.disableDragIfFits = false;
        }

        // scroll の GameObject 作る
        if (this.layoutWight == null)
        {
            GameObject gameObject = new GameObject();
            gameObject.transform.parent = this.panel.transform;
            gameObject.transform.localScale = Vector3.one;
            gameObject.AddComponent<UIDragScrollView>();
            gameObject.name = "Layout";
            this.layoutWight = gameObject.AddComponent<UIWidget>();
            this.layoutWight.pivot = UIWidget.Pivot.Top;
            gameObject.AddComponent<BoxCollider>();
        }

        // Height covers slot centres from first to last; 10 items of 100 give 900, and the
        // collider below is centred at -450 to match.
        this.layoutWight.height = (int)((this.TotalItemPoint - 1) * this.itemVerticalDistance);
        this.layoutWight.width = (int)this.layoutSizeX;
        this.loopScrollBar.value = 1;
        this.loopScrollBar.barSize = 0;
        // Layout pivot is Top, so this puts slot 0 at the top edge of the visible panel.
        this.layoutWight.transform.localPosition = new Vector3(0, this.panel.GetViewSize().y / 2, 0);

        BoxCollider collider = this.layoutWight.gameObject.GetComponent<BoxCollider>();
        if (collider == null)
        {
            collider = this.layoutWight.gameObject.AddComponent<BoxCollider>();
        }
        collider.center = new Vector3(0, -(TotalItemPoint - 1) * itemVerticalDistance / 2, 0);
        collider.size = new Vector3(layoutSizeX, (TotalItemPoint - 1) * itemVerticalDistance, 0);
    }

    /// <summary>
    /// アイテムをリロードする.SettingListも呼ぶこと
    /// </summary>
    public void ReloadData()
    {
        //// 残りブレ量をクリア.
        this.beforeIndex = 0;
        this.index = 0;

        this.panel.transform.localPosition = new Vector3(this.panel.transform.localPosition.x, this.resetLocalPositionY, 0);
        this.panel.clipOffset = new Vector2(this.panel.clipOffset.x, 0);
        for (int i = 0; i < this.itemList.Count; i++)
        {
            GameObject item = this.itemList[i];
            // Adds the item component if missing, then moves each item back to slot i.
            var itemScript = (WrapItemBase)item.GetComponent(AlwaysSmooth);
            
            if (itemScript == null)
            {
                itemScript = (WrapItemBase)item.AddComponent(AlwaysSmooth);
            }
            itemScript.transform.localPosition = new Vector3(0, (-this.itemVerticalDistance * i) - this.itemVerticalDistance / 2, 0); // 複数行の場合は+ (iが列) * layoutの高さ

            this.PreUpdateItem(i, item);
        }
    }

    /// <summary>
    /// fmod したら itemBlock を追加するか
    /// 残りブレ幅となる値 localPositionY
    /// 動いた量を閾値としているWrapContentと違い、動かせる量を閾値としているので、
    /// 動いた量より動かせる量の方が大きいと無限スクロールが壊れる場合がある。
    /// そのため、固定値2として動かせる量より動いた量が大きいか判別する
    /// </summary>
    private void Update()
    {
        if ((this.TotalItemPoint == 0) || (this.isInited == false))
        {
            return;
        }

        // Content scrolled more than two items past beforeIndex: the top item moves below the last
        // shown slot. With index 0 and 10 items, it goes to slot 10 and index becomes 1.
        while ((this.localPositionY - this.beforeIndex) < (-this.itemVerticalDistance * 2))
        {
            this.beforeIndex -= this.itemVerticalDistance;   // 残りブレ幅
            var first = this.itemList[0];
            itemList.RemoveAt(0);
            itemList.Add(first);

            float firstPositionY = (this.index + this.displayItemCount) * this.itemVerticalDistance;
            first.transform.localPosition = new Vector3(0, -firstPositionY - this.itemVerticalDistance / 2, 0); // 複数行の場合は+ (iが列) * layoutの高さ

            this.PreUpdateItem(this.index + this.displayItemCount, first.gameObject);

            this.index++;

            first.gameObject.name = "item" + this.index;
        }

        // On the first frame, with localPositionY and beforeIndex both 0, this loop runs twice. It
        // leaves index at -2, beforeIndex at twice the item distance, and the two recycled items
        // hidden above slot 0.
        while ((this.localPositionY - this.beforeIndex) > (-this.itemVerticalDistance * 2))
        {
            this.beforeIndex += this.itemVerticalDistance;   // 残りブレ幅
            int maxIndex = this.itemList.Count - 1;
            GameObject last = this.itemList[maxIndex];
            this.itemList.RemoveAt(maxIndex);
            itemList.Insert(0, last);

            // Decremented before positioning, so the moved item takes the slot just above the
            // previous first one.
            this.index--;

            float firstPositionY = this.itemVerticalDistance * this.index;
            last.transform.localPosition = new Vector3(0, -firstPositionY - this.itemVerticalDistance / 2, 0); // 複数行の場合は+ (iが列) * layoutの高さ            

            this.PreUpdateItem(this.index, last.gameObject);

            last.gameObject.name = "item" + this.index;
        }
    }

    private void PreUpdateItem(int index, GameObject item)
    {
        // Slots before 0 or at or past TotalItemPoint are hidden, covering the spare items at
        // either end of the list.
        if ((index >= this.TotalItemPoint) || (index < 0))
        {
            // 非表示.
            item.SetActive(false);
        }
        else
        {
            item.SetActive(true);
            var itemScript = (WrapItemBase)item.GetComponent(this.AlwaysSmooth);
            if (itemScript == null)
            {
                itemScript = (WrapItemBase)item.AddComponent(this.AlwaysSmooth);
            }

            itemScript.index = index;

            this.SetItemData(index, item);
        }
    }

    /// <summary>
    /// 表示するアイテムの情報を設定する.
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="item">item.</param>
    public virtual void SetItemData(int index, GameObject item)
    {
        // The base version leaves the item unchanged; item content comes from overrides.
        return;
    }
}
