/*
 * Sets up and drives the group of PokemonCub objects that are direct children of this transform.
 * Init must run first, since Restore, DisablePhysic and Begin all use the array it fills.
 */
using UnityEngine;

public class PokemonCubes : MonoBehaviour
{
    private PokemonCub[] pokemonCubes;


    public void Init()
    {
        pokemonCubes = new PokemonCub[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child must carry a PokemonCub component; a child without one gives a
            // null entry, and the Init call on it fails.
            pokemonCubes[i] = transform.GetChild(i).gameObject.GetComponent<PokemonCub>();
            pokemonCubes[i].Init();
        }
    }

    public void Restore()
    {
        for (int i = 0; i < pokemonCubes.Length; i++)
            pokemonCubes[i].Restore();
    }

    public void DisablePhysic(PokemonCub exception)
    {
        for (int i = 0; i < pokemonCubes.Length; i++)
            if(exception != pokemonCubes[i])
                pokemonCubes[i].DisablePhysic();
    }

    public void Begin()
    {
        for (int i = 0; i < pokemonCubes.Length; i++)
            pokemonCubes[i].Begin();
    }
}
