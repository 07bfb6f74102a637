using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Base for a list that creates only the rows near the view. It needs a ScrollRect on the same
/// GameObject and gets its data from a subclass calling Load.
/// </summary>
public abstract class LazyScrollView<E> : MonoBehaviour
{

  // ============================
  // const value and inner class
  // ============================

  /// <summary> Object data group </summary>
  public class ObjectPack
  {
    /// <summary> ID corresponds to Data </summary>
    public int Id;

    /// <summary> Data to bind </summary>
    public E Object;

    /// <summary> Callback when objecxt is touched </summary>
    public System.Action<E, int> Callback; // arg1: touched object, arg2: object id
  }


  // ================================
  // serializable fields and property
  // ================================

  [SerializeField] GameObject _itemPrefab = null;
  /// <summary>
  /// Used as the SmoothDamp smooth time, in seconds.
  /// </summary>
  [SerializeField, Range(0f, 1f)] float smoothScrollTime = 0.1f;
  /// <summary>
  /// Added to every row's Y offset. It is not counted in the content height.
  /// </summary>
  [SerializeField] float padding_top = 0f;

  Dictionary<int, GameObject> ObjectContainer
  {
    // While the field is null, each read returns a new empty dictionary that is not stored.
    get { return (objectContainer == null) ? new Dictionary<int, GameObject>(0) : objectContainer; }
    set { objectContainer = value; }
  }
  protected ObjectPack[] ObjectPacks
  {
    get { return (objectPacks == null) ? new ObjectPack[0] : objectPacks; }
  }


  // ===========================
  // normal fields and property
  // ===========================

  int itemCursor = 0;
  /// <summary>
  /// Set in Start: the number of rows that rows in view plus spare rows can need.
  /// </summary>
  int instantiateLimit;

  /// <summary>
  /// Zero or negative means not cached yet. Each size is read once, so later size changes are not
  /// picked up.
  /// </summary>
  Vector2 __itemSizeDelta = Vector2.zero;
  float __windowHeight = -1;
  float __contentHeight = -1;

  Dictionary<int, GameObject> objectContainer;
  ObjectPack[] objectPacks = null;

  ScrollRect scrollViewScrollRect;

  ScrollRect ScrollViewScrollRect
  {
    get
    {
      if (scrollViewScrollRect == null) { scrollViewScrollRect = gameObject.GetComponent<ScrollRect>(); }
      return scrollViewScrollRect;
    }
  }

  RectTransform ScrollViewContent { get { return ScrollViewScrollRect.content; } }

  /// <summary> instantiated item size property </summary>
  Vector2 ItemSizeDelta { get { return __itemSizeDelta == Vector2.zero ? __itemSizeDelta = _itemPrefab.GetComponent<RectTransform>().sizeDelta : __itemSizeDelta; } }

  /// <summary> ScrollView(window) height </summary>
  float WindowHeight { get { return __windowHeight < 0 ? __windowHeight = gameObject.GetComponent<RectTransform>().sizeDelta.y : __windowHeight; } }

  /// <summary> ScrollView(content) height </summary>
  float ContentHeight
  {
    get { return __contentHeight < 0 ? __contentHeight = ScrollViewContent.sizeDelta.y : __contentHeight; }
    set
    {
      // Updates both the cache and the content RectTransform.
      __contentHeight = value;
      Vector2 v = ScrollViewContent.sizeDelta;
      v.y = value;
      ScrollViewContent.sizeDelta = v;
    }
  }


  // ================
  // initialize body
  // ================

  void Start()
  {
    // ObjectContainer の初期化
    instantiateLimit = Mathf.CeilToInt(WindowHeight / ItemSizeDelta.y);
    // Adds one spare row above and one below. Example: window 500, row 100 gives 5 + 2 = 7.
    instantiateLimit = instantiateLimit + 2;
    ObjectContainer = new Dictionary<int, GameObject>(instantiateLimit);

    // This must come after instantiateLimit is set, because Redraw uses it.
    ResizeContentView();
  }

  void ResizeContentView()
  {
    // Padding and the half row cancel out, so the height is Length × row height. Example: 20 rows
    // of 100 give 2000.
    float limit = GetItemYPosition(ObjectPacks.Length) - GetItemYPosition(0);
    ContentHeight = Mathf.Abs(limit);
    Redraw();
  }


  // ============
  // update body
  // ============

  void Update()
  {
    // NOTE: RefreshScrollView() より前に呼ばないとスムーススクロールの制御が効かない場合あり
    if (IsSmoothScrolling) IterateSmoothScrolling();

    // Runs after the smooth-scroll step so the rows follow this frame's position.
    RefreshScrollView();
  }


  // =========================
  // public function and enum 
  // =========================

  /// <summary> 指定したidの位置へスクロールする </summary>
  public void ScrollTo(int id)
  {
    // Example: content 2000, window 500 gives scrollableHeight 1500. For id 5 with rows of 100,
    // distance is 500, remaining is 1000 and normalizedPosition is 0.667, where 1 is the top.
    float scrollableHeight = ContentHeight - WindowHeight;

    float offset = GetItemYPosition(id) - GetItemYPosition(0);
    float distance = Mathf.Abs(offset);
    float remaining = scrollableHeight - distance;

    // With nothing to scroll, the target is the top.
    float normalizedPosition = scrollableHeight > 0 ? remaining / scrollableHeight : 1f;

    InitializeSmoothScrolling(normalizedPosition);
  }

  /// <summary> Redraw ScrollView contents </summary>
  public void Redraw()
  {
    // Destroys every row so the rebuild reads the current ObjectPacks.
    FlushScrollView();
    RefreshScrollView();
  }

  /// <summary> 表示するデータを読み込んでスクロールビューを作り直す </summary>
  protected void Load(IOrderedEnumerable<ObjectPack> packs)
  {
    // The order is fixed when the array is taken. Later changes to the source are not seen.
    objectPacks = packs.ToArray();
    // The rows are placed again from the first one, as the old cursor may lie past a shorter list.
    itemCursor = 0;
    ResizeContentView();
  }




  // ==============
  // internal work
  // ==============

  /// <summary> 現在のスクロール位置に合わせてアイテムを配置する </summary>
  void RefreshScrollView()
  {
    // Negated to match the negative Y values from GetItemYPosition.
    float currentY = -ScrollViewContent.anchoredPosition.y;
    RefreshScrollView(currentY);
  }

  /// <summary> currentYで指定したスクロール位置に合わせてアイテムを配置する </summary>
  void RefreshScrollView(float currentY)
  {
    // Skips work during overscroll past either end of the content.
    if (currentY >= GetItemYPosition(-1) || currentY <= -ContentHeight) return;

    // 今のカーソル位置から大きく離れていたら、カーソルを移動して作り直す
    float distance = currentY - GetItemYPosition(itemCursor) - GetItemYPosition(0);
    // After a jump longer than the kept rows, the rows are rebuilt from the row under currentY.
    if (Mathf.Abs(distance) > ItemSizeDelta.y * instantiateLimit)
    {
      float absY = Mathf.Abs(currentY);
      int nth = Mathf.FloorToInt(absY / ItemSizeDelta.y);
      itemCursor = Mathf.Clamp(nth, 0, ObjectPacks.Length - instantiateLimit);
      FlushScrollView();
    }

    // First tops up to instantiateLimit rows, then slides the window toward currentY.
    FillUpScrollView(itemCursor);
    AppendItemToScrollView(currentY);
  }

  /// <summary> 
  /// nthで指定した位置に対応したアイテムをスクロールビュー上に生成する 
  /// </summary>
  void FillUpScrollView(int nth)
  {
    // Keeps instantiateLimit rows, or fewer when the list is shorter. rest is how many are
    // missing.
    int diff = Mathf.Clamp(ObjectPacks.Length, 0, instantiateLimit);
    int rest = diff - ObjectContainer.Count();

    // 0～instantiateLimitまでの間であらかじめアイテムを作っておく
    for (int i = nth; i < nth + rest; ++i)
    {
      // The position comes from itemCursor plus the count. Callers pass itemCursor, so data and
      // position line up.
      AddItemAtLast(ObjectPacks[i]);
    }
  }

  /// <summary> nthで指定した位置に対応したアイテムを、nth-1の上に生成する </summary>
  void AppendItemToScrollView(float currentY)
  {
    // 今見えているのより上にアイテムを作る
    while (GetItemYPosition(itemCursor) <= currentY)
    {
      // Stops at the first row.
      int idx = itemCursor - 1;
      if (idx < 0) break;
      ObjectPack obj = ObjectPacks[idx];
      AddItemAtFirst(obj);
    }

    // 今見えているのより下にアイテムを作る
    while (GetItemYPosition(itemCursor + 1) >= currentY)
    {
      // The next row below the kept block. Going past the array end ends the loop.
      int idx = itemCursor + instantiateLimit;
      try
      {
        ObjectPack obj = ObjectPacks[idx];
        AddItemAtLast(obj);
      }
      catch (System.IndexOutOfRangeException)
      {
        break;
      }
    }
  }

  /// <summary> ScrollView上の全てのObjectを破壊する </summary>
  void FlushScrollView()
  {
    foreach (KeyValuePair<int, GameObject> item in ObjectContainer)
    {
      Object.Destroy(item.Value);
    }
    // The old entries point at objects Unity removes at the end of the frame, so a new dictionary
    // is used.
    ObjectContainer = new Dictionary<int, GameObject>(instantiateLimit); // Destroyしたやつ消す
  }

  /// <summary> ScrollViewの中にあるアイテムの Y座標位置を返す </summary>
  float GetItemYPosition(int nth)
  {
    // Example: row 100, padding 20, nth 3 gives -(50 + 300 + 20) = -370.
    float item_half = ItemSizeDelta.y / 2f;
    float values = item_half + (ItemSizeDelta.y * nth);
    values += padding_top;
    return -values;
  }
  /// <summary> ScrollViewの中にあるアイテムの XY座標位置を返す </summary>
  Vector3 GetItemPosition(int nth)
  {
    float item_half = ItemSizeDelta.x / 2f;
    float y = GetItemYPosition(nth);
    return new Vector3(item_half, y, 0f);
  }

  /// <summary> 指定した Objectをスクロールビューの一番上に積む </summary>
  void AddItemAtFirst(ObjectPack pack)
  {
    // The cursor moves first so the new row takes index cursor - 1.
    itemCursor--; // 上にもう一件分置く時はカーソル１つ分ずらす
    GameObject obj = InitializeItem(pack, itemCursor);

    // 行数制限を超えていたら一番下の行をobjectContainerから消す
    if (ObjectContainer.Count >= instantiateLimit)
    {
      // When full, the bottom row is dropped so the count stays at instantiateLimit.
      GameObject temp = ObjectContainer[itemCursor + instantiateLimit];
      ObjectContainer.Remove(itemCursor + instantiateLimit);
      Object.Destroy(temp);
    }

    ObjectContainer.Add(itemCursor, obj);
  }

  /// <summary> 指定した Objectをスクロールビューの一番下に積む </summary>
  void AddItemAtLast(ObjectPack pack)
  {
    // Computed before any eviction, so the new key is the old itemCursor + Count.
    int idx = itemCursor + ObjectContainer.Count;
    GameObject obj = InitializeItem(pack, idx);

    // 行数制限を超えていたら一番上の行をobjectContainerから消す
    if (ObjectContainer.Count >= instantiateLimit)
    {
      // When full, the top row is dropped and the cursor advances so the keys stay contiguous.
      Object.Destroy(ObjectContainer[itemCursor]);
      ObjectContainer.Remove(itemCursor);
      ++itemCursor; // 今見てる行から下にオブジェクトを移動するのでカーソルずらす
    }

    ObjectContainer.Add(idx, obj);
  }

  /// <summary> Initialize objects which show on ScrollView </summary>
  protected virtual GameObject InitializeItem(ObjectPack pack, int nth)
  {
    GameObject new_item = Object.Instantiate(_itemPrefab);
    // false keeps the prefab's local layout instead of its world position.
    new_item.transform.SetParent(ScrollViewContent, false);
    new_item.transform.localScale = Vector3.one;
    new_item.transform.localPosition = GetItemPosition(nth);

    // Copied to locals so the listener keeps these values even if pack changes later.
    int _id = pack.Id;
    E _obj = pack.Object;
    System.Action<E, int> _cb = pack.Callback;
    // The prefab root must have a Button.
    new_item.GetComponent<Button>().onClick.AddListener(() => _cb(_obj, _id));

    return new_item;
  }


  // スムーススクロール関係

  float yVelocity;
  float targetNormalizedPosition;

  private void InitializeSmoothScrolling(float targetNormalizedPosition)
  {
    // The target is kept within the ScrollRect's 0–1 range.
    this.targetNormalizedPosition = Mathf.Clamp01(targetNormalizedPosition);
    yVelocity = 0f;
    IsSmoothScrolling = true;
    // The first step runs in the same frame.
    IterateSmoothScrolling(); // NOTE: これに初期化処理もしてもらおう
  }
  private void IterateSmoothScrolling()
  {
    var current = ScrollViewScrollRect.verticalNormalizedPosition; // NOTE: よく分からないが ScrollRectのプロパティが負数になるときがあるぽ
    var value = Mathf.SmoothDamp(current, targetNormalizedPosition, ref yVelocity, smoothScrollTime);
    // Compared in millionths, so a diff of 100 or less means within 0.0001.
    var diff = Mathf.FloorToInt(current * 1000000) - Mathf.FloorToInt(targetNormalizedPosition * 1000000);

    // NOTE: スムーススクロールが妙にガタつくなと思ったら、ボケっとしてスムーススクロールの完了判定に下の条件式を書いていなかった、という事があった
    if (current > 1f || current < 0f)
    {
      // Stops while the ScrollRect is outside 0–1, for example in elastic overscroll.
      IsSmoothScrolling = false;
    }
    else if (Mathf.Abs(diff) <= 100) // NOTE: スムーススクロール終了判定強めにしないと、稀に targetNormalizedPosition に近づかないので、上側にスクロールできない不具合が出る
    {
      value = targetNormalizedPosition;
      IsSmoothScrolling = false;
    }

    ScrollViewScrollRect.verticalNormalizedPosition = value;
  }

  bool IsSmoothScrolling { get; set; }
}
