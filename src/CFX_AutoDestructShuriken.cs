/*
 * Every half second, checks whether the particle system or any child system is still alive, and
 * once none is, either deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

	void OnEnable()
    {
        // Started by name on each enable; Unity stops coroutines when the object is deactivated,
        // so reactivating a pooled effect restarts the polling.
        StartCoroutine("CheckIfAlive");
    }
 
    IEnumerator CheckIfAlive ()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}
