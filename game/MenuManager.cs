/*
 * Opens and closes the menu panel through UIManager. On open it closes the enemy editor panel and
 * pauses time; on close it sets the time scale back to 1.
 */
using UnityEngine;

public class MenuManager : SingletonMonoBehaviour<MenuManager>
{
    public static bool IsOpen
    {
        get
        {
			if (!Instance) return false;
            return UIManager.Instance.MenuParent.IsOpen;
        }
    }
    public void DoMenu()
    {
        DoMenu(!IsOpen);
    }

	public void DoMenu (bool open)
	{
		if (open && EnemyEditorManager.Instance)
			EnemyEditorManager.Instance.PanelClose ();
		UIManager.Instance.MenuParent.SetActive(open);
		if (open)
			TimeScaleManager.ToZero();
		else
			TimeScaleManager.ToOne();
	}
}
