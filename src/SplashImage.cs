/*
 * Fades the splash out over 2 s while scene index 1 loads in the background; activation is held
 * back until those 2 s pass, so the switch waits for both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashImage : MonoBehaviour {
	void Start () {
        LeanTween.alphaCanvas(transform.GetComponent<CanvasGroup>(), 0, 2);
        StartCoroutine(JumpScene());
    }
    IEnumerator JumpScene()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(1);
        ao.allowSceneActivation = false;
        yield return new WaitForSeconds(2);
        ao.allowSceneActivation = true;
    }
}
