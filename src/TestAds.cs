/*
 * Waits for two independent loads, the GBNHZinit listener and a LANRIDORCloud book fetch. It
 * appends a status line to charText for each and hides the loading panel only after both have
 * reported, in either order. Restart reloads scene 0, and Reward replaces the text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestAds : MonoBehaviour {

	[System.Serializable]
	public class CharInfo {
		public string name;
		public int age;
		public float health;
	}

	[SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text charText;
	[SerializeField]
	private string bookId;

	/// <summary>
	/// Each callback sets its own flag and checks the other's, so whichever callback arrives second
	/// hides the panel.
	/// </summary>
	private bool adsLoaded;
	private bool balanceLoaded;
    
	void Start () {
        loadingPanel.SetActive(true);
		LANRIDORCloud.FetchBook(bookId, OnLoad);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
		charText.text = "Загрузка данных..\n";
    }

    /// <summary>
    /// Removes the listener so it is not invoked after this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
    }

    private void OnAdsLoad (bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";

        adsLoaded = true;
        
        if (balanceLoaded)
        {
			loadingPanel.SetActive(false);
        }
    }

	private void OnLoad(string id, bool succsess)
    {
		// Callbacks for other book ids are ignored and set no flag.
		if (id == bookId) {
			// Rows of the characters sheet become CharInfo objects; a null result appends a
			// no-data line instead of the list.
			CharInfo[] chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            if (chars != null)
            {
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for (int i = 0; i < chars.Length; i++)
                {
                    charText.text += i + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health + "</color>\n";
                }
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }

			balanceLoaded = true;
            
			if (adsLoaded)
            {
				loadingPanel.SetActive(false);
            }
		}
	}
	
	public void Restart () {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(0);
	}
    
    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
