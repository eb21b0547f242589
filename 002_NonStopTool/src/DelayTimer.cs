/*
 * Hides its children when enabled and activates them all at once after delayTime seconds, once per
 * enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class DelayTimer : MonoBehaviour
{
    public float delayTime;
    private float tt;
    private bool excuted;
    List<GameObject> listObject = new List<GameObject>();
    void OnEnable()
    {
        tt = 0;
        excuted = false;

        // OnDisable empties the list, so each enable collects and hides the children present at
        // that moment.
        if (listObject.Count == 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform trans = transform.GetChild(i);
                trans.gameObject.SetActive(false);
                listObject.Add(trans.gameObject);
            }
        }
    }

    void OnDisable()
    {
        listObject.Clear();
    }

    void Update()
    {
        tt += Time.deltaTime;
        if (tt >= delayTime && !excuted)
        {
            int count = listObject.Count;
            for (int i = 0; i < count; i++)
            {
                listObject[i].SetActive(true);
            }
            tt = 0;
            excuted = true;
        }
    }
}
