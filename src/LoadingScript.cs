/*
 * Shows a time-driven loading bar under the scene's Canvas while a scene loads in the background,
 * and holds activation until the bar is full and a further quarter second has passed. LoadingScene
 * must set ao before the first Update reads it.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour {

    private Text loadingText;
    private Image loadingImage;

    private AsyncOperation ao;
    private float timer;
    private Vector3 previousArrow;

    void Start()
    {
        transform.SetParent(GameObject.Find("Canvas").transform);
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, -300f, 0);
        loadingText = transform.Find("LoadingText").GetComponent<Text>();
        loadingImage = transform.Find("LoadingImage").GetComponent<Image>();
        loadingImage.fillAmount = 0;
    }

    public void LoadingScene(string name)
    {
        int result;
        // A name longer than five characters whose remainder after the first five parses as a
        // number, such as "Level7", loads the shared "Level1" scene; any other name loads as
        // given.
        if (name.Length > 5 && int.TryParse(name.Remove(0, 5), out result))
        {
            ao = SceneManager.LoadSceneAsync("Level1");
        }
        else
        {
            ao = SceneManager.LoadSceneAsync(name);
        }
		ao.allowSceneActivation = false;
    }

    void Update()
    {
        // The bar fills at 2 per second up to 0.7 and at 0.5 per second after that, so it reaches
        // 0.7 in about 0.35 s and is full about 0.6 s later, regardless of ao.progress.
        loadingImage.fillAmount += Time.deltaTime / 2;

        if (loadingImage.fillAmount <= 0.7)
        {
            loadingImage.fillAmount += Time.deltaTime * 1.5f;
        }

        loadingText.text = ((int)(loadingImage.fillAmount * 100)).ToString() + "%";
        if (loadingImage.fillAmount >= 1)
        {
            timer += Time.deltaTime;
            if (timer >= 0.25f)
            {
				ao.allowSceneActivation = true;
            }
        }
    }
}
