/*
 * Picks a level name at random on start and stores it globally.
 */
using UnityEngine;

public class random_level : MonoBehaviour
{

    void Start()
    {
        // The integer Range excludes 4; a result of 3 keeps the level1 default, giving level1
        // double odds.
        int ran = Random.Range(0, 4);
        game.level = "level1";
        if (ran == 0)
        {
            game.level = "level1";
        }
        if (ran == 1)
        {
            game.level = "level2";
        }
        if (ran == 2)
        {
            game.level = "level3";
        }
    }
    void Update()
    {

    }
}
