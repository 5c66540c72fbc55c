/*
 * Runs the menu scene: keeps one persistent location object, shows the loading panel until
 * GBNHZinit reports loading, starts menu music and loads the game scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {
    private const int MENU_SCENE_INDEX = 0;
    private const int GAME_SCENE_INDEX = 1;

	[SerializeField]
	private GameObject loadingPanel;
	[SerializeField]
	private GameObject locationPrefab;

	void Start () {
        // The tag check prevents a second persistent location object when the menu loads again.
        if (GameObject.FindGameObjectWithTag("Location") == null)
        {
            DontDestroyOnLoad(Instantiate(locationPrefab));
        }
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnLoad);
        LANRIDORCheatGUI.OnClearPrefs += CheatClearPrefs;
		AudioManager.Instance.PlayMusic (0);
	}

    void CheatClearPrefs()
    {
        PlayerPrefs.Save();
        loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(MENU_SCENE_INDEX);
    }

    /// <summary>
    /// Unsubscribes both listeners so later callbacks do not reach this destroyed manager.
    /// </summary>
    private void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(OnLoad);
        LANRIDORCheatGUI.OnClearPrefs -= CheatClearPrefs;
    }

    private void OnLoad(bool ok)
    {
        loadingPanel.SetActive(false);
    }

    public void ToGame()
    {
        loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(GAME_SCENE_INDEX);
    }

	public void ClickSound ()
	{
		if (AudioManager.Instance != null) {
			AudioManager.Instance.ClickSound ();
		}
	}
}
