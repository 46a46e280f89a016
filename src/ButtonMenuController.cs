/*
 * Shows one object and hides a list of others when a menu button is pressed, playing the click
 * sound first.
 */
using UnityEngine;

public class ButtonMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToActivate;

    [SerializeField]
    private GameObject[] objectsToDeactivate;

    public void ActivateObject()
    {
        ManagerSound.Instance.PlayAudioClick();
        // The target is shown before the hide loop runs, so a target that is also in
        // objectsToDeactivate ends up hidden.
        objectToActivate.SetActive(true);

        foreach (GameObject obj in objectsToDeactivate)
        {
            obj.SetActive(false);
        }
    }
}
