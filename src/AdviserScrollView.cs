/*
 * Turns adviser records into list items grouped by category, and derives per-category tables from
 * the loaded list: where each category first appears and how many of its entries are unread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AdviserScrollView : LazyScrollView<Envelope.Adviser>
{
    /// <summary>
    /// 軍師一覧に表示させたいデータを渡すと一覧を表示してくれる
    /// 分類ごとにグループ分けされる
    /// グループの並びは、ヒカリの軍師、隊士、幹部の順
    /// </summary>
    /// <param name="cb">軍師アイコンを押したときの動作</param>
    /// <param name="advs">表示させたい軍師データ</param>
	public void Load(Action<Envelope.Adviser, int> cb, IEnumerable<Envelope.Adviser> advs)
	{
		// Sorted by group in enum order, then by descending Id within each group.
		var objectPacks = advs
			.Select(adv => new ObjectPack() { Id = adv.Id, Object = adv, Callback = cb })
			.OrderBy(pack => pack.Object.Group)
			.ThenByDescending(pack => pack.Id);

		base.Load(objectPacks);
	}

    /// <summary>
    /// 軍師分類ごとのカテゴリ境界線を表示するタイミングををしたい時はこれ
    ///  key: 分類
    /// value: 表示するタイミング
    /// </summary>
    /// <returns>カテゴリ境界線の表示するタイミング表</returns>
    public Dictionary<Envelope.Adviser.Groups, int> GetFirstAppearTable()
    {
        var table = new Dictionary<Envelope.Adviser.Groups, int>();
        var size = ObjectPacks.Count();

        foreach (Envelope.Adviser.Groups g in Enum.GetValues(typeof(Envelope.Adviser.Groups))) {
            // SkipWhile drops the items before the group's first entry, so count is how many items
            // remain. For example, 10 items with the group starting at index 4 leave 6, giving 10
            // - 6 = 4, the first index. A group with no items leaves 0 and is left out of the
            // table.
            int count = ObjectPacks.SkipWhile(obj => obj.Object.Group != g).Count();
            if (count <= 0) {
                continue;
            }
            table[g] = size - count;
        }

        return table;
    }

    /// <summary>
    /// 未読の軍師の数を知りたいときはこれ
    /// key: 分類
    /// value: 件数
    /// </summary>
    /// <returns>軍師件数表</returns>
    public Dictionary<Envelope.Adviser.Groups, int> GetUnreadTable()
    {
        // Only UNLOCKED counts as unread, and a group with no unread entries is absent from the
        // table rather than mapped to zero.
        return ObjectPacks
            .Select(obj => obj.Object)
            .Where(adv => adv.Status == Envelope.Status.UNLOCKED)
            .GroupBy(e => e.Group)
            .ToDictionary(g => g.Key, g => g.Count());
    }

	protected override GameObject InitializeItem(ObjectPack pack, int nth)
	{
		var item = base.InitializeItem(pack, nth);
		var adv  = pack.Object;

		item.transform.FindChild("Icon").GetComponent<Image>().sprite = adv.Icon;
		item.transform.FindChild("Text").GetComponent<Text>().text = adv.Title;
		if (adv.Status != Envelope.Status.READ) {
			item.GetComponent<IconBadge>().SetVisible(true);
		}

		return item;
	}
}
