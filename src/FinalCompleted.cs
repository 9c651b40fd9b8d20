/*
 * Every half second, disables the collider of each direct child, so children added later are also
 * covered.
 */
using System.Collections;
using UnityEngine;


public class FinalCompleted : MonoBehaviour {
    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(.5f);
            foreach(Transform child in this.transform)
            {
                child.GetComponent<Collider>().enabled = false;
            }
        }
    }
}
