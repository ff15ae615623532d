/*
 * Seeds Unity's random generator with the inspector value and logs ten draws, once at start and
 * again on each F release; reseeding first makes every log repeat the same sequence.
 */
using System;
using UnityEngine;
using System.Text;
using DG.Tweening;

public class TestRandom: MonoBehaviour {
    public int seed;

    private void Start() {
        StringBuilder sb = new StringBuilder(4096);
        UnityEngine.Random.seed = seed;
        
        for(int i = 0; i < 10; ++i)
        {
            // The integer overload of Range excludes its maximum, so values run from 0 to 99.
            sb.Append(UnityEngine.Random.Range(0, 100));
            sb.Append(",");
        }
        Debug.Log(sb.ToString());
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.F))
        {
            UnityEngine.Random.seed = seed;
            StringBuilder sb = new StringBuilder(4096);

            for (int i = 0; i < 10; ++i)
            {
                sb.Append(UnityEngine.Random.Range(0, 100));
                sb.Append(",");
            }

            Debug.Log(sb.ToString() + UnityEngine.Random.seed);
        }
    }
}
