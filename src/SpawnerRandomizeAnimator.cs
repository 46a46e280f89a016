/*
 * Picks one animator controller at random on start and assigns it to the Animator of every object
 * in wall, so they all share it; controller must not be empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerRandomizeAnimator : MonoBehaviour
{
    [SerializeField] private List<GameObject> wall = new List<GameObject>(); 
    [SerializeField] private List<RuntimeAnimatorController> controller = new List<RuntimeAnimatorController>();

    RuntimeAnimatorController currentRuntime;
    private void Start()
    {
        currentRuntime = controller[Random.Range(0, controller.Count)];

        for(int i = 0; i< wall.Count; i++)
        {
            wall[i].GetComponent<Animator>().runtimeAnimatorController = currentRuntime;
        }
    }
}
