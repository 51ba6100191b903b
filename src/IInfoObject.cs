using UnityEngine;

/// <summary>
/// Anything the player can tap for details: a grid item (room, prop) or a person. Each side returns
/// null for the half that does not apply.
/// </summary>
public interface IInfoObject
{
    GridItem GetGridItem();

    Person GetPerson();

    Vector3 GetPosition();
}
