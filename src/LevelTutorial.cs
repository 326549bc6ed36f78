/*
 * Runs a tutorial as a list of step objects with one shown at a time, and currentStep tracks the
 * visible one. Next and Previous swap neighbouring steps, and stepping past the last step ends the
 * tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LevelTutorial : MonoBehaviour {

    [SerializeField]
    List<GameObject> steps;
    public int currentStep;
    public int numberOfSteps;
    public bool active;

    public int id;

    // Use this for initialization
    void Start()
    {

        if (steps == null)
            steps = new List<GameObject>();

        active = false;

        numberOfSteps = steps.Count;

    }

    public void StartTutorial()
    {
        // Only step 0 is switched on; the other steps are not touched here.
        steps[0].SetActive(true);

        currentStep = 0;

        active = true;
    }

    public void EndTutorial()
    {
        // Hides every step but leaves currentStep where it was.
        foreach (GameObject step in steps)
        {
            step.SetActive(false);
        }

        active = false;
    }

    public void Next()
    {
        if (currentStep < steps.Count - 1)
        {
            steps[currentStep].SetActive(false);
            steps[currentStep + 1].SetActive(true);
            currentStep++;
        }
        else
        {
            EndTutorial();
        }
    }

    public void Previous()
    {
        // At step 0 nothing changes beyond an error log.
        if (currentStep > 0)
        {
            steps[currentStep].SetActive(false);
            steps[currentStep - 1].SetActive(true);
            currentStep--;
        }
        else
        {
            Logger.LogError("There is no previous step in the tutorial");
            return;
        }
    }


}
