/*
 * A singleton with show and hide methods whose bodies are empty.
 */
using UnityEngine;

public class SuperManMgr : Singlton<SuperManMgr>
{
    public void ShowSupmerman() {

    }

    public void HideSuperman() {

    }
}
