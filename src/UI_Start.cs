/*
 * Drives the start screen's buttons. It hides saved entries in uiPokemons, opens or shuts the
 * tablet through TabletScript while swapping which buttons show, spawns the pokeball prefab at the
 * camera, and pages through collection cards. Opening and closing share an _allowPress lock that a
 * delayed _RessetAllowPress lifts, so fast taps are dropped. _selectedCardNumber persists between
 * collection visits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Start : MonoBehaviour
{
    public GameObject[] uiPokemons;
    public Transform cameraTransform;
    public TabletScript tabletScript;
    public GameObject[] tutorialObjects;

    public GameObject buttonOpenRadar;
    public GameObject buttonCloseRadar;
    public GameObject buttonPokeball;
    public GameObject pokeballPrefab;

    public GameObject[] pokemonsCards;
    public GameObject buttonCollection;
    public GameObject buttonCloseCollection;
    public GameObject resetGO;
    public GameObject menuGO;
    private int _selectedCardNumber = 0;
    private int radarOpenCount;



    private bool _allowPress = true;
    void Awake()
    {
        for (int i = 0; i < uiPokemons.Length; i++)
        {
            // A saved int of 1 under "Pokemon" plus the index, such as "Pokemon3", hides that
            // entry; a missing key reads as 0 and leaves it shown.
            if (PlayerPrefs.GetInt("Pokemon" + i) == 1)
            {
                uiPokemons[i].SetActive(false);
            }
        }
       
    }
    public void Restart()
    {
        // Reloads the scene at build index 0.
        Application.LoadLevel(0);
    }

    public void Action_ThrowPokeball()
    {
        Instantiate(this.pokeballPrefab, this.cameraTransform.position, Quaternion.identity);
    }

    public void Action_Reset()
    {
        // Each call flips resetGO, so two presses leave it as it was.
        this.resetGO.SetActive(!this.resetGO.activeSelf);
    }

    public void Action_OpenTablet()
    {
        if (!this._allowPress)
        {
            return;
        }
        // Locks both tablet buttons until the Invoke below runs _RessetAllowPress.
        this._allowPress = false;

		foreach (GameObject go in this.tutorialObjects) 
		{
			go.SetActive (false);
		}

		this.tabletScript.API_Open ();

		this.buttonCloseRadar.SetActive(true);
		this.buttonOpenRadar.SetActive(false);
		this.buttonPokeball.SetActive(false);
		this.buttonCollection.SetActive(false);
        radarOpenCount++;
        if (radarOpenCount >= 10)
        {
            radarOpenCount = 0;
        }
        // The 0.5-second lock outlasts the tablet's 47 ticks of 0.01 seconds, so the next press
        // finds it at rest.
        Invoke("_RessetAllowPress", 0.5f);
		
    }

    public void Action_CloseTablet()
    {
        if (!this._allowPress)
        {
            return;
        }
        this._allowPress = false;
		this.tabletScript.API_Close ();

		this.buttonOpenRadar.SetActive(true);
		this.buttonPokeball.SetActive(true);
		this.buttonCollection.SetActive(true);
		this.buttonCloseRadar.SetActive(false);
        Invoke("_RessetAllowPress", 0.5f);
    }

    private void _RessetAllowPress()
    {
        this._allowPress = true;
    }

    


	public void Action_Collection()
	{
		this.buttonOpenRadar.SetActive (false);
		this.buttonPokeball.SetActive (false);
		this.buttonCollection.SetActive (false);
		this.buttonCloseCollection.SetActive (true);

		this.menuGO.SetActive (true);

		for (int i = 0; i < this.pokemonsCards.Length; i++) 
		{
			this.pokemonsCards [i].SetActive (false);
		}

		// Shows the card last chosen with the arrows, not always the first.
		this.pokemonsCards [_selectedCardNumber].SetActive (true);
	}

	public void Action_CloseCollection()
	{
		this.buttonOpenRadar.SetActive (true);
		this.buttonPokeball.SetActive (true);
		this.buttonCollection.SetActive (true);
		this.buttonCloseCollection.SetActive (false);

		this.menuGO.SetActive (false);
	}



	public void Action_Left()
	{
		if (this._selectedCardNumber > 0) 
		{
			this._selectedCardNumber --;
		}
		else
		{
			// From card 0, Left wraps to 8, and Right wraps 8 back to 0, so nine cards are cycled.
			this._selectedCardNumber = 8;
		}

		for (int i = 0; i < this.pokemonsCards.Length; i++) 
		{
			this.pokemonsCards [i].SetActive (false);
		}

		this.pokemonsCards [_selectedCardNumber].SetActive (true);
	}

	public void Action_Right()
	{   
		if (this._selectedCardNumber < 8) 
		{
			this._selectedCardNumber++;
		} 
		else 
		{
			this._selectedCardNumber = 0;
		}

		for (int i = 0; i < this.pokemonsCards.Length; i++) 
		{
			this.pokemonsCards [i].SetActive (false);
		}
		
		this.pokemonsCards [_selectedCardNumber].SetActive (true);
	}
}
