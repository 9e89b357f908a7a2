/*
 * Fills a loading bar in small fixed steps while moving a character sprite sideways, then starts
 * loading the scene named by CURRENT_SCENE.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{

    public GameObject shadow;
    public GameObject loading;
    public Transform girl;
    public Transform destination;
    Image loadingBar;
    Image loadingImage;
    AsyncOperation Async;
    /// <summary>
    /// It is static, so other code can pick the target scene before this one loads.
    /// </summary>
    public static string CURRENT_SCENE = "Main";

    // Use this for initialization
    void Awake()
    {
        loadingBar = loading.GetComponent<Image>();
        loadingImage = shadow.GetComponent<Image>();
    }
	
	void Start () {

        LoadLevelAddLoading();

    }

    void loading_run()
    {
        // Each tick adds 0.01, so about 100 ticks fill the bar. The girl moves 3 units per tick,
        // about 300 in total.
        if (loading.GetComponent<Image>().fillAmount < 1){
            loading.GetComponent<Image>().fillAmount += 0.01f;
            girl.localPosition += new Vector3(3f, 0, 0);
        }
        else
        {
            // The repeat is stopped first, so the scene load is requested only once.
            CancelInvoke();
            SceneManager.LoadSceneAsync(CURRENT_SCENE);

        }
    }

    public void LoadLevelAddLoading()
    {
        loadingBar.fillAmount = 0;
        InvokeRepeating("loading_run", 0.1f, 0.01f);
    }

	
}
