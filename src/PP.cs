/*
 * Static wrappers over PlayerPrefs: setters write both the static field and the stored key, and
 * both getters read back from PlayerPrefs. The EatDew getter also moves the player's AbsorbEffect
 * to y -0.14 when the stored value is 2 and to 0.2 otherwise; the stored value defaults to 1.
 */
using UnityEngine;

public class PP {

	static float _eatDew;
	/// <summary>
	/// 吃过露珠的个数
	/// </summary>
	public static float EatDew
	{
		set
		{
			_eatDew = value;
			PlayerPrefs.SetFloat("eatDew", value);
		}
		get
		{
			if(PlayerPrefs.GetFloat("eatDew", 1) == 2)
			{
				LevelController.instance.PlayerTr.Find("AbsorbEffect").localPosition = new Vector3(0, -0.14f, 0);
			}
			else
			{
				LevelController.instance.PlayerTr.Find("AbsorbEffect").localPosition = new Vector3(0, 0.2f, 0);
			}
			return PlayerPrefs.GetFloat("eatDew", 1);
		}
	}
    static int levelUnLock;
    /// <summary>
    /// 购买金蛋的关卡解锁数目
    /// </summary>
    public static int LevelUnLock
    {
        set
        {
            levelUnLock = value;
            PlayerPrefs.SetInt("LevelUnLock", value);
        }
        get
        {
            return PlayerPrefs.GetInt("LevelUnLock", 0);
        }
    }

}
