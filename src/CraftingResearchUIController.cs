/*
 * Declares an empty subclass of UISingleton closed over itself; all behaviour is inherited.
 */
using UnityEngine;

using DoozyUI;

public class CraftingResearchUIController : UISingleton<CraftingResearchUIController>
{
}
