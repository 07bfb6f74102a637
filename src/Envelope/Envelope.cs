using System;
using UnityEngine;

namespace Envelope
{
	/// <summary>
	/// The numeric values are stored in PlayerPrefs, so reordering these members changes how saved
	/// statuses read back.
	/// The order sets the values: LOCKED is 0 and INVALID is 3.
	/// </summary>
	public enum Status
	{
		LOCKED,
		UNLOCKED,
		READ,
		INVALID,
	}

	public abstract class Envelope
	{
		public int id;
		public string title;
		public Sprite icon;

		protected string pref_prefix = "envelope::?::";

		private Status status = Status.INVALID;
		public Status Status {
			get {
				// INVALID means "not loaded yet". An unset key reads as 0, which is LOCKED.
				if (status == Status.INVALID) {
					var key = GetStatusKey();
					var n = PlayerPrefs.GetInt(key, 0);
					status = (Status)n;
				}
				return status;
			}
			set {
				var key = GetStatusKey();
				PlayerPrefs.SetInt(key, (int)value);
				status = value;
			}
		}

		public int Id
		{
			get { return id; }
		}

		public string Title
		{
			get { return title; }
		}

		public Sprite Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		private string GetStatusKey()
		{
			// For example, letter id 3 gives "envelope::letter::3::status". The prefix keeps
			// advisers and letters with the same id apart.
			return pref_prefix + this.id + "::status";
		}
	}

	[Serializable]
	public class Adviser : Envelope
	{
		public enum Groups{
			NONE,
			CLEANING,
			SAVING,
			BEAUTY,
			COOKING,
			STORAGE,
			EVENTS,
		}

		public int group;
		public string detail;

		private Adviser()
		{
			// This prefix keeps adviser status keys separate from letter keys.
			pref_prefix = "envelope::adviser::";
		}

		public string Detail
		{
			get { return detail; }
		}

		public Groups Group
		{
			get { return (Groups)group; }
		}
	}

	[Serializable]
	public class Letter : Envelope
	{
		public int price;

		private Sprite image = null;

		private static string TEXTURE_PATH_PREFIX = "Textures/Letter/tegami";

		private Letter()
		{
			pref_prefix = "envelope::letter::";
		}

		public int Price
		{
			get { return price; }
		}
		public Sprite Image
		{
			// The sprite loads on first access. If the load yields null, it is retried on each
			// access.
			get { if (image == null) LoadSprite(); return image; }
		}

		private void LoadSprite()
		{
			// "D2" pads the id to two digits, so id 7 gives "Textures/Letter/tegami07".
			var path = TEXTURE_PATH_PREFIX + Id.ToString("D2");
			image = Resources.Load<Sprite>(path);
		}
	}
}
