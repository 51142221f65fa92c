/*
 * Each frame, while fewer than two are shown and array entries remain, takes the next entry in
 * order: entries whose saved flag is 1 are skipped, while others are activated, counted and stored
 * in cameraScript's first transform slot if it holds no live object, else in the second; a catch
 * in PokemonScript lowers showingCount.
 */
using UnityEngine;

public class PokemonsGenerator : MonoBehaviour {

    public CameraScript cameraScript;
    public GameObject[] pokemons;
    [HideInInspector]
    public int showingCount;
    private int _iterator;

	void Update () {
		if (showingCount < 2 && _iterator < pokemons.Length)
        {
            _Generate();
            _iterator += 1;
        }
	}

    void _Generate()
    {
        // если пользователь уже поймал покемона
        if (PlayerPrefs.GetInt("Pokemon" + _iterator) == 1) return;
        pokemons[_iterator].SetActive(true);
        showingCount += 1;
        // обновили CameraScript
        if (!cameraScript.pokemonTransform1)
        {
            cameraScript.pokemonTransform1 = pokemons[_iterator].GetComponent<Transform>();
        }
        else
        {
            cameraScript.pokemonTransform2 = pokemons[_iterator].GetComponent<Transform>();
        }
    }

}
