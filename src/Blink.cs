using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blink : MonoBehaviour
{
    Dictionary<Transform, Vector3> eyes;
    bool test = false;

    void OnEnable()
    {
        CharacterSelector.e_StartBlinking += HandleStartBlinking;
        CharacterSelector.e_StopBlinking += HandleStopBlinking;
    }

    void OnDisable() 
    {
        CharacterSelector.e_StartBlinking -= HandleStartBlinking;
        CharacterSelector.e_StopBlinking -= HandleStopBlinking;
    }

    void Start()
    {
        if (test)
        {
            Debug.Log("test successful");
        }
        test = true;
		// Create dictionary that stores transforms and their original scale so we can reset the scale after they're done blinking
        eyes = new Dictionary<Transform, Vector3>();
        foreach(Transform trans in GetComponentsInChildren<Transform>())
        {
            if (trans.CompareTag("Eye"))
            {
                eyes.Add(trans, trans.localScale);
            }
        }
        StartCoroutine("BlinkRoutine");
    }

    void HandleStartBlinking()
    {
        if (this.gameObject.activeSelf)
        {
            StartCoroutine("BlinkRoutine");
        }
    }

    void HandleStopBlinking()
    {
        StopCoroutine("BlinkRoutine");
        foreach (KeyValuePair<Transform, Vector3> pair in eyes)
        {
            pair.Key.localScale = pair.Value;
        }
    }

    IEnumerator BlinkRoutine()
    {
        // Endlessly loops
        while (true)
        {
			// Takes a small break before repeating
            yield return new WaitForSeconds(Random.Range(1f, 5f));
            float timer = 0f;
            // Shuts eyes for .1 second, is lerped so it looks more fluid
            while (timer <= 0.1f)
            {
                foreach (KeyValuePair<Transform, Vector3> pair in eyes)
                {
                    pair.Key.localScale = Vector3.Lerp(pair.Value, new Vector3(pair.Value.x, 0, pair.Value.z), timer / 0.1f);
                }
                timer += Time.deltaTime;
                yield return null;
            }
            timer = 0f;
            // Opens eyes again slowly for .1 second
            while (timer <= 0.1f)
            {
                foreach (KeyValuePair<Transform, Vector3> pair in eyes)
                {
                    pair.Key.localScale = Vector3.Lerp(new Vector3(pair.Value.x, 0, pair.Value.z), pair.Value, timer / 0.1f);
                }
                timer += Time.deltaTime;
                yield return null;
            }
            // Doubles up and enforces eyes are back at original scales
            foreach (KeyValuePair<Transform, Vector3> pair in eyes)
            {
                pair.Key.localScale = pair.Value;
            }
        }
    }
}
