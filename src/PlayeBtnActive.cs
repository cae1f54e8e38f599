/*
 * Applies one visibility change to every object in activeGoList. SetActiveThis fades each
 * RectTransform's alpha to 1 or 0 over 0.3 s and leaves the object active. SetActiveThisActive
 * toggles activation at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayeBtnActive : MonoBehaviour {
    public List<GameObject> activeGoList = new List<GameObject>();
    public void SetActiveThis(bool active)
    {
        foreach (var go in activeGoList)
        {
            if (active)
            {
                LeanTween.alpha(go.GetComponent<RectTransform>(), 1, 0.3f);
            }
            else
            {
                LeanTween.alpha(go.GetComponent<RectTransform>(), 0, 0.3f);

            }
        }
    }

    public void SetActiveThisActive(bool active)
    {
        foreach (var go in activeGoList)
        {
            go.SetActive(active);
        }
    }
}
