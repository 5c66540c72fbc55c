/*
 * Switches between the menu and game scenes by build index and shows a loading panel during each
 * async load; the panel is hidden once GBNHZinit reports loading, whatever the result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {
    private const int MENU_SCENE_INDEX = 0;
    private const int GAME_SCENE_INDEX = 1;

    public GameObject loadingPanel;
	
	void Start () {
        GBNHZinit.AddOnLoadListener(b =>
        {
            loadingPanel.SetActive(false);
        });
	}

    public void ToGame()
    {
        loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(GAME_SCENE_INDEX);
    }

	public void ToMenu()
	{
		loadingPanel.SetActive(true);
		SceneManager.LoadSceneAsync(MENU_SCENE_INDEX);
	}

    /// <summary>
    /// Loads by name after logging an error; only here is the panel null-checked.
    /// </summary>
    public void LoadSceneAsync(string name)
    {
        Debug.LogError("Этот метод не должен вызываться");
        SceneManager.LoadSceneAsync(name);
        if(loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }
    }
}
