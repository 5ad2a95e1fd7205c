/*
 * Collects the particle systems on this object and its direct children once in Start, then hides
 * the object. Play shows the object and restarts all of them, optionally at a given position.
 * DeActive hides the object again after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectActive : MonoBehaviour
{
    public bool autoPlay = true;
    List<ParticleSystem> list = new List<ParticleSystem>();
    // Use this for initialization
    public void Start()
    {
        ParticleSystem par = GetComponent<ParticleSystem>();
        if (par != null)
            list.Add(par);
        int child = transform.childCount;
        for (int i = 0; i < child; i++)
        {
            Transform trans = transform.GetChild(i);
            ParticleSystem item = trans.GetComponent<ParticleSystem>();
            if (item != null)
                list.Add(item);
        }
        // Reactivating the object later runs OnEnable, which replays the collected systems when
        // autoPlay is set. Only direct children are searched.
        gameObject.SetActive(false);
    }

    public void DeActive(float time)
    {
        StartCoroutine(IEDeactive(time));
    }

    IEnumerator IEDeactive(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Play();
            }
        }
    }

    public void Play(Vector3 pos)
    {
        transform.position = pos;
        Play();
    }

    public void OnEnable()
    {
        if(autoPlay)
            Play();
    }
}
