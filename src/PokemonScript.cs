using UnityEngine;

public class PokemonScript : MonoBehaviour {

    private Transform cameraTransform;
    private PokemonsGenerator pokemonsGenerator;
    public int number;
    private UI_Start _ui;
    public bool isAutoLookTo;
    public GameObject explosion;

	void Start () {
        cameraTransform = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
        pokemonsGenerator = GameObject.FindWithTag("PokemonsGenerator").GetComponent<PokemonsGenerator>();
        _ui = GameObject.FindWithTag("UI").GetComponent<UI_Start>();
        explosion.GetComponent<ParticleSystem>().playOnAwake = true;
        if (isAutoLookTo)
        {
            transform.LookAt(cameraTransform);
        }
    }

    void Update()
    {
        if (!cameraTransform.gameObject.activeSelf || !isAutoLookTo)
        {
            return;
        }
        transform.LookAt(cameraTransform);
    }

    /// <summary>
    /// Only a PokeballScript collider counts as a catch, and only once: the explosion is shown
    /// from the catch until the creature is destroyed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // если покемона собрали
        if (other.gameObject.GetComponent<PokeballScript>() && !explosion.activeSelf) {
            // уменьшили число показанных покемонов
            pokemonsGenerator.showingCount -= 1;
            // иконка покемона в UI
            _ui.uiPokemons[number].SetActive(false);
            // The catch is saved under the creature's number, so the generator skips it on later
            // runs.
            PlayerPrefs.SetInt("Pokemon" + number, 1);
            Destroy(other.gameObject);
            explosion.SetActive(true);
            // The object stays for half a second so the explosion can play before it is destroyed.
            Invoke("_DestroyIt", 0.5f);
        }
    }

    void _DestroyIt()
    {
        Destroy(gameObject);
    }

    private void OnDisable()
    {
        Debug.Log("Disable");
    }

}
