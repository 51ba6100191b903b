/*
 * Declares what a person's world model must answer to: setup with its person, moving and turning
 * the model and its root, switching poses, and reporting animation state and a movement speed
 * modifier.
 */
using UnityEngine;

/// <summary>
/// The model of a person in the world (PersonModelControllerDummy when there is none to show).
/// </summary>
public interface IPersonModelController
{
    void Init(Person person);
    void Destroy();
    void Hold();
    void SetName(string name);
    Person GetPerson();
    GameObject GetGameObj();
    bool IsPlayingAnimation();
    bool ShouldPlayAnimation();
    void PushButton();
    void ResetModelPosition();
    void RotateModelTowards(Vector3 direction);
    void SetModelPosition(Vector3 position);
    /// <summary>
    /// Rotation can be given either as a Vector3 or as a Quaternion.
    /// </summary>
    void SetModelRotation(Vector3 rotation);
    void SetModelRotation(Quaternion rotation);
    void SetRootPosition(Vector3 position);
    void SetColliderLayer(int layer);
    void SitDown();
    void SitDownIdle();
    void StandUp();
    void Walk();
    void PersonStateChanged();
    PersonAnimState GetAnimationState();
    void ReplaceModelMaterial();
    float GetMovementSpeedModifier();
}
