using UnityEngine;

/// <summary>
/// The bubbles over a person's head (thoughts, comments, rest and alerts).
/// </summary>
public interface IPersonUIController
{
    void Init(Person person);
    void ShowThoughtBubble(bool positive, Sprite thoughtImage);
    void ShowCommentBubble();
    void Destroy();
}
