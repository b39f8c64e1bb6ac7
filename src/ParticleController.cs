/*
 * Spawns particle effect prefabs, tracks each live instance in a shared list and destroys it after
 * a set lifetime. Each public Emit method passes its own default lifetime to EmitParticle, which
 * starts the Remove coroutine; Remove later takes the instance out of the list and destroys it.
 * Clear destroys every tracked instance at once. StartInitFireWorks spawns fireworks near the
 * camera every 0.2 seconds and schedules StopInitFireWorks for 30 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public GameObject bloodTrailParticle;
    public GameObject bloodTearParticle;
    public GameObject smokeParticle;
    public GameObject gearParticle;
    public GameObject bombParticle;
    public GameObject meteorParticle;
    public GameObject fireWorks;

    /// <summary>
    /// Instances still alive; Clear walks this list, and Remove takes each instance out when its
    /// timer ends.
    /// </summary>
    private List<GameObject> _listPar = new List<GameObject>();

    void EmitParticle(GameObject obj, Transform parent, Vector3 position, float duration = 1f)
    {
        var par = Instantiate(obj);
        par.transform.parent = parent;
        par.transform.localPosition = position;
        // Resetting scale after parenting makes the effect take the parent's scale rather than
        // keeping its world size.
        par.transform.localScale = Vector3.one;
        _listPar.Add(par);
        StartCoroutine(Remove(par, duration));
    }
    IEnumerator Remove(GameObject par, float time)
    {
        yield return new WaitForSeconds(time);
        _listPar.Remove(par);
        Destroy(par);
    }

    public void Clear()
    {
        for (int i = 0; i < _listPar.Count; i++)
        {
            // Unity treats destroyed objects as null, so entries already destroyed elsewhere are
            // skipped.
            if (_listPar[i] != null)
            {
                Destroy(_listPar[i]);
            }
        }
        _listPar.Clear();
    }
    public void EmitBloodTrailParticle(Transform parent, Vector3 position, float duration = 12f)
    {
        EmitParticle(bloodTrailParticle, parent, position, duration);
    }
    public void EmitBloodTearParticle(Transform parent, Vector3 position, float duration = 1.5f)
    {
        EmitParticle(bloodTearParticle, parent, position, duration);
    }
    public void EmitSmokeParticle(Transform parent, Vector3 position, float duration = 7f)
    {
        EmitParticle(smokeParticle, parent, position, duration);
    }
    public void EmitGearParticle(Transform parent, Vector3 position, float duration = 1.5f)
    {
        EmitParticle(gearParticle, parent, position, duration);
    }
    public void EmitBombParticle(Transform parent, Vector3 position, float duration = 1.5f)
    {
        EmitParticle(bombParticle, parent, position, duration);
    }
    public void EmitMeteorParticle(Transform parent, Vector3 position, float duration = 1.5f)
    {
        EmitParticle(meteorParticle, parent, position, duration);
    }
    void EmitFireWorksParticle()
    {
        var par = Instantiate(fireWorks);
        par.transform.parent = null;
        // Random.Range with int arguments excludes the maximum, so the x offset runs from -10 to 9
        // and the y offset from -5 to 4, with z fixed at 0.
        par.transform.localPosition = new Vector3(GameplayController.instance.Camera.transform.position.x + Random.Range(-10, 10), GameplayController.instance.Camera.transform.position.y + Random.Range(-5, 5), 0);
        par.transform.localScale = Vector3.one * Random.Range(0.75f, 1f);
        // Mute follows the global sound setting as it stands when each firework spawns.
        if (GameConfig.instance.sound)
        {
            par.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            par.GetComponent<AudioSource>().mute = true;
        }
        _listPar.Add(par);
        StartCoroutine(Remove(par, 1.5f));
    }

    public void StartInitFireWorks()
    {
        // Cancelling first keeps a second start from running two repeats and doubling the spawn
        // rate.
        CancelInvoke("EmitFireWorksParticle");
        // At one firework per 0.2 s over 30 s, this spawns about 150, each removed 1.5 s after it
        // appears.
        InvokeRepeating("EmitFireWorksParticle", 0, 0.2f);
        Invoke("StopInitFireWorks", 30f);
    }
    public void StopInitFireWorks()
    {
        // With no argument this cancels every pending Invoke on this component, including a stop
        // timer that is still waiting.
        CancelInvoke();
    }
}
