/*
 * Shows loading progress as discrete step objects, the children of LoaderStepsParent, each
 * switched on or off by its child index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiscreteLoaderBar : LoaderBarWithIcon
{
    [SerializeField()]
    GameObject LoaderStepsParent;
    
    List<GameObject> loaderSteps;

    // Use this for initialization
    void Start()
    {
        int stepCount = LoaderStepsParent.transform.childCount;
        loaderSteps = new List<GameObject>(stepCount);

        for(int i = 0;i < stepCount;i++)
        {
            loaderSteps.Add(LoaderStepsParent.transform.GetChild(i).gameObject);
        }
    }

    public override void ChangeBarFill(float fill)
    {
    }

    /// <summary>
    /// Steps below min are switched on, and steps from (int)min up to below max are switched off.
    /// Example: 6 steps, min 2, max 5 gives steps 0–1 on, 2–4 off, and 5 unchanged.
    /// </summary>
    public override void ChangeBarFill(float min, float max, bool reverse = false)
    {
        for (int i = 0; i < min && i < loaderSteps.Count; i++)
            loaderSteps[i].SetActive(true);

        for(int i = (int)min; i < max && i < loaderSteps.Count; i++)
        {
            loaderSteps[i].SetActive(false);
        }
    }
}
