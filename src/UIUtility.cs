/*
 * Searches a GameObject's descendants depth first, each child before that child's own descendants,
 * for the first object with the given name, and returns its component T, or default when no name
 * matches.
 */
using UnityEngine;

public static class UIUtility
{
    /// <summary>
    /// 按名字查找任意深度的子物体，返回它身上的组件T
    /// </summary>
    public static T FindDeepChild<T>(GameObject parent, string name)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            Transform child = parent.transform.GetChild(i);
            if (child.name == name)
            {
                return child.GetComponent<T>();
            }
            T found = FindDeepChild<T>(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return default(T);
    }
}
