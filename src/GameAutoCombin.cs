/*
 * Singleton whose Add receives placed brick objects and does nothing with them.
 */
using PathologicalGames;
using UnityEngine;

public class GameAutoCombin : Singlton<GameAutoCombin>
{

    public void Add(GameObject obj)
    {
   
    }
   
}
