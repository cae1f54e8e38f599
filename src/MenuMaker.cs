/*
 * Loops the credits animation, starting it again on each OnEnable. The logo fades in, holds for 3
 * s and fades out over 1.5 s. Then Text1 to Text5 fade in one every 1.5 s, stay for 1.5 s and all
 * fade out together. One pass lasts 3 + 1.5 + 7.5 + 1.5 + 0.3 = 13.8 s before it repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuMaker : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		StartCoroutine(TextAnimation());
	}
    /// <summary>
    /// 制作人面板出现的动画效果
    /// </summary>
    IEnumerator TextAnimation()
    {
        while (true)
        {
            LeanTween.alpha(transform.Find("Logo").GetComponent<RectTransform>(), 1.0f, 0.3f);
            yield return new WaitForSeconds(3.0f);
            LeanTween.alpha(transform.Find("Logo").GetComponent<RectTransform>(), 0, 1.5f);
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < 5; i++)
            {
                LeanTween.alphaText(transform.Find("Text" + (i + 1)).GetComponent<RectTransform>(), 1.0f, 1.5f);
                yield return new WaitForSeconds(1.5f);
            }
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < 5; i++)
            {
                LeanTween.alphaText(transform.Find("Text" + (i + 1)).GetComponent<RectTransform>(), 0, 0.3f);
            }
            yield return new WaitForSeconds(0.3f);



        }

    }
}
