/*
 * Controls one ingredient object: cutting it into spawned pieces, a timed cook that marks it
 * cooked and then burnt, and swaps of meshes, materials and active child objects for fill,
 * filling, topping and grits. Cutting hides the object, spawns prefabs under spawnPoint and then
 * destroys the object. Cooking runs as a coroutine started by name, so StoptCooking can stop it;
 * the coroutine updates the child Text and the state flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngraCtrl : MonoBehaviour {

    public GameManager.ObjectType IngraType;
	public GameObject[] SpawnObj;
	[Space(20)]
	public MeshFilter[] meshFilters;
	/// <summary>
	/// Cooking uses entry 0 for cooked and entry 1 for burnt; ChangeFillAmount and ChangeCondition
	/// index into it directly.
	/// </summary>
	public Mesh[] conditions;
	public bool useToppingsInstead;
    public Material[] donutConditions;
	[SerializeField]
	private GameObject[] toppingMilk;
	[SerializeField]
	private GameObject[] toppingJam;
	[SerializeField]
	private GameObject[] toppingPozzy;
	[SerializeField]
	private Mesh[] fillings;
	[SerializeField]
	private GameObject[] grits;
	[SerializeField]
	private GameObject[] gritsCandy;
	[SerializeField]
	private GameObject[] gritsCunjut;
	[SerializeField]
	private GameObject[] gritsNuts;
	[Space(20)]
    public Text _2DText;
	[Space(20)]
	public Transform spawnPoint;
	[Space(20)]
	public int fillAmount;
	[Space(20)]
	public bool isHandable;
	public bool isCuttable;
	/// <summary>
	/// Cleared every LateUpdate, so it stays true only for the frame in which something set it.
	/// </summary>
	public bool isActive;
	public bool Undestroyable;
	public bool isRaw;
	public bool isCooked;
	public bool isBurnt;

	[HideInInspector]
	public int curFilling;
	[HideInInspector]
	public int curTopping;
	[HideInInspector]
	public int curGrits;

	//========================================================

	void Start () {
		// Falls back to the parent so cut pieces are not parented to this object, which is
		// destroyed after cutting.
		if (spawnPoint == null) {
			spawnPoint = transform.parent;
		}
        
		// Overrides any inspector value; becomes null when no Text exists on this object or its
		// children.
		_2DText = GetComponentInChildren<Text>();
    }
	
	public void CutItOff () {
		StartCoroutine (_CutItOff ());
	}

    /// <summary>
    /// Spawns each prefab half a second apart, within 0.1 units of spawnPoint horizontally and 0.1
    /// units up, with a random yaw; with three prefabs the object is destroyed about 1.5 seconds
    /// after the call.
    /// </summary>
    IEnumerator _CutItOff()
    {
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<Collider>().enabled = false;
        for (int i = 0; i < SpawnObj.Length; i++)
        {
            GameObject go = Instantiate(SpawnObj[i], spawnPoint.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f)), Quaternion.Euler(0f, Random.Range(0, 180), 0f));
            go.transform.SetParent(spawnPoint);
            yield return new WaitForSeconds(0.5f);
        }
        Destroy(gameObject);
    }
	public void Cut(int num)
    {
		GetComponentInChildren<MeshRenderer>().enabled = false;
		GetComponentInChildren<Collider>().enabled = false;
		GameObject go =	Instantiate(SpawnObj[num], spawnPoint.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f)),Quaternion.Euler(0f, Random.Range(0, 180), 0f));
		go.transform.SetParent(spawnPoint);
		Destroy(gameObject);
    }

    void LateUpdate () {
		isActive = false;
	}

    public void StartCooking()
    {
      // StopCoroutine with a string only stops coroutines that were started with that same string.
      StartCoroutine("_StartCooking");
    }

    public void StoptCooking()
    {
        StopCoroutine("_StartCooking");
		if (_2DText) {
			_2DText.text = string.Empty;
		}
    }

    /// <summary>
    /// Counts from 10 down to -10, one second per step: the item turns cooked, with red text, at
    /// zero after about 10 seconds, turns burnt at -10 after about 20 seconds, and the label clears
    /// a second later.
    /// </summary>
    IEnumerator _StartCooking()
    {
		_2DText.color = Color.white;
		if (IngraType == GameManager.ObjectType.sausage || IngraType == GameManager.ObjectType.cutlet || IngraType == GameManager.ObjectType.loaf) {
			AudioSource.PlayClipAtPoint (GameManager.Instance.zarka, transform.position);
		} else {
			AudioSource.PlayClipAtPoint (GameManager.Instance.moika, transform.position);
		}
		
        for (int i = 10; i >= -10; i--)
        {
            _2DText.text = i + string.Empty;
            // Raw donuts change their filling mesh and materials; other types swap the mesh on
            // this object's own MeshFilter.
            if(IngraType == GameManager.ObjectType.donutS_raw || IngraType == GameManager.ObjectType.donutM_raw || IngraType == GameManager.ObjectType.donutL_raw)
            {
                if(i == 0)
                {
                    isRaw = false;
                    isCooked = true;
                    _2DText.color = Color.red;
                    ChangeFilling(0);
                }
                if (i == -10)
                {
                    isBurnt = true;
                    isCooked = false;
                    foreach (var meshRenderer in GetComponentsInChildren<MeshRenderer>())
                    {
                       // Renderers using the "texture glow" material keep it.
                       if(meshRenderer.sharedMaterial.name != "texture glow")
                        {
                         meshRenderer.sharedMaterial = donutConditions[0];
                        }
                    }
                }
            }
            else
            {
                if (i == 0)
                {
                    isRaw = false;
                    isCooked = true;
                    _2DText.color = Color.red;
                    GetComponent<MeshFilter> ().mesh = conditions [0];
                }
                if (i == -10)
                {
                    isBurnt = true;
                    isCooked = false;
                    GetComponent<MeshFilter>().mesh = conditions[1];
                }
            }

            yield return new WaitForSeconds(1f);
        }

        _2DText.text = string.Empty;
    }

	/// <summary>
	/// With toppings, cond is shifted by one, so 0 shows pozzy, 1 shows milk and 2 shows jam, and
	/// fillAmount stays unchanged.
	/// </summary>
	public void ChangeFillAmount(int cond) {
		if (useToppingsInstead) {
			ChangeTopping (cond+1);
		} else {
			GetComponentInChildren<MeshFilter> ().mesh = conditions [cond];
			fillAmount = cond;
		}
	}

	public void ChangeCondition(int cond) {
		foreach (var meshFilter in meshFilters) {
			meshFilter.mesh = conditions [cond];
		}
	}

	/// <summary>
	/// Index 1 shows pozzy, 2 shows milk and 3 shows jam; any other value hides all toppings.
	/// </summary>
	public void ChangeTopping(int index) {
		foreach (var item in toppingPozzy) {
			item.SetActive (index == 1);
		}
		foreach (var item in toppingMilk) {
			item.SetActive (index == 2);
		}
		foreach (var item in toppingJam) {
			item.SetActive (index == 3);
		}
		curTopping = index;
	}

	public void ChangeGritsOnDonut(int index) {
		foreach (var item in gritsCunjut) {
			item.SetActive (index == 1);
		}
		foreach (var item in gritsCandy) {
			item.SetActive (index == 2);
		}
		foreach (var item in gritsNuts) {
			item.SetActive (index == 3);
		}
		curGrits = index;
	}

	public void ChangeFilling(int index) {
		foreach (var item in meshFilters) {
		    item.mesh = fillings [index];
		}
		curFilling = index;
	}

    /// <summary>
    /// One-based: 1 shows only grits[0] and 0 hides them all; the index is stored in fillAmount.
    /// </summary>
    public void ChangeGrits(int index)
    {
        for (int i = 0; i < grits.Length; i++)
        {
            grits[i].SetActive(i == index-1);
        }
        fillAmount = index;
    }

}
