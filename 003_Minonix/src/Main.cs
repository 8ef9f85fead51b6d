/*
 * Spawns a copy of the console prefab at the prefab's own position and rotation, writes 20 test
 * log lines, then writes 5 more after eight seconds.
 */
using System.Collections;
using UnityEngine;

public class Main : MonoBehaviour
{
    public GameObject ConsolePrefab;

    // Use this for initialization
    void Start()
    {
        Instantiate(ConsolePrefab.transform, ConsolePrefab.transform.position, ConsolePrefab.transform.rotation);
        DrawLogs(20);
        StartCoroutine(WaitSStartCheck());

    }

    IEnumerator WaitSStartCheck()
    {
        yield return new WaitForSeconds(8);
        DrawLogs(5);
    }
  

    void DrawLogs(int count)
    {
        for (int i = 0, k = count; i < k; i++)
        {
            // Even indices log as warnings and odd ones as plain logs, so a count of 5 gives
            // warnings for 0, 2 and 4.
            if (i % 2 == 0)
            {
                Debug.LogWarning(i);
            }
            else
                Debug.Log(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
