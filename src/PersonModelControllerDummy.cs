/*
 * Stands in for a person's model controller where no visible model exists. Init only remembers the
 * person, and every other call does nothing or returns a fixed value, with no GameObject, no
 * animation and a constant speed modifier of 1.
 */
using UnityEngine;

public class PersonModelControllerDummy : IPersonModelController {
    
    /// <summary>
    /// The only state held; it is set by Init and returned by GetPerson.
    /// </summary>
    public Person Person;
	
	public PersonModelControllerDummy () {
		
	}
	
	public void Destroy () {
					
	}
	
	public void Hold(){}
    public void Init(Person person)
    {
        Person = person;
    }
    public void SetName(string name)
    {
    }

    public Person GetPerson()
    {
        return Person;
    }

    public GameObject GetGameObj()
    {
        // No GameObject exists, so callers receive null.
        return null;
    }

    public bool IsPlayingAnimation()
    {
        return false;
    }

    public bool ShouldPlayAnimation()
    {
        return false;
    }

    public void PushButton()
    {

    }

    public void ResetModelPosition()
    {

    }

    public void RotateModelTowards(Vector3 direction)
    {

    }

    public void SetModelPosition(Vector3 position)
    {

    }

    public void SetModelRotation(Vector3 rotation)
    {

    }

    public void SetRootPosition(Vector3 position)
    {

    }

    public void SetColliderLayer(int layer)
    {

    }

    public void SitDown()
    {

    }

    public void SitDownIdle()
    {

    }

    public void StandUp()
    {

    }

    public void Walk()
    {

    }

    public void PersonStateChanged()
    {

    }

    public PersonAnimState GetAnimationState()
    {
        // Always reports the NONE animation state.
        return PersonAnimState.NONE;
    }

    public void ReplaceModelMaterial()
    {

    }

    public void SetModelRotation(Quaternion rotation)
    {

    }

    public float GetMovementSpeedModifier()
    {
        // A fixed 1f for every person, so speed never varies with this controller.
        return 1f;
    }
    
	
}
