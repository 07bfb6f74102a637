/*
 * Lists letters sorted by ascending Id, badges each one that is not yet read, and reports whether
 * any letter is unread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LetterScrollView : LazyScrollView<Envelope.Letter>
{
	public void Load(Action<Envelope.Letter, int> cb, IEnumerable<Envelope.Letter> letters)
	{
		var objectPacks = letters.Select(letter => new ObjectPack() { Id = letter.Id, Object = letter, Callback = cb })
			.OrderBy(pack => pack.Id);

		base.Load(objectPacks);
	}

	public bool HaveUnreadLetter()
	{
		// Only UNLOCKED letters count as unread here, while the item badge uses the wider test of
		// any status other than READ.
		return ObjectPacks.Any(obj => obj.Object.Status == Envelope.Status.UNLOCKED);
	}

	protected override GameObject InitializeItem(ObjectPack pack, int nth)
	{
		var item   = base.InitializeItem(pack, nth);
		var letter = pack.Object;

		item.transform.FindChild("Icon").GetComponent<Image>().sprite = letter.Icon;
		item.transform.FindChild("Text").GetComponent<Text>().text = letter.Title;
		if (letter.Status != Envelope.Status.READ) {
			item.GetComponent<IconBadge>().SetVisible(true);
		}

		return item;
	}
}
