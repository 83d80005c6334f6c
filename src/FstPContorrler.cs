/*
 * Calls UIctrl.DistroBestP whenever any collider enters this trigger.
 */
using UnityEngine;

public class FstPContorrler : MonoBehaviour
{
    public UIController UIctrl;

    private void OnTriggerEnter(Collider other)
    {
        UIctrl.DistroBestP();
    }
}
