/*
 * Shows or hides the assigned badge object, and ignores the call when none is set.
 */
using UnityEngine;

public class IconBadge : MonoBehaviour
{
	public GameObject _badgeObj;

	public void SetVisible(bool b)
	{
		if (_badgeObj != null) {
			_badgeObj.SetActive(b);
		}
	}
}
