/*
 * Keeps a registry of UI prefabs keyed by their runtime type name, so singleton dialogs can look
 * up the prefab for their own type through the static GetPrefab. Start builds the registry from
 * the serialized prefab fields, using GetPrefabCode for each key. GetPrefab reads it through the
 * lazily found Instance.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System;

public class UISingletonManager : MonoBehaviour
{
    public Transform UIContainer;

    public ConnectionLossDialog ConnectionLossDialogPrefab;
    public GenericOptionDialog GenericOptionDialogPrefab;
    public PremiumSaleUIDialog PremiumSaleDialogPrefab;
    public PurchaseBlockPanel PurchaseBlockPanelPrefab;
    public BlueprintStoreUIPanel BlueprintStorePanelPrefab;
    public BeautyLevelDialog BeautyLevelDialogPrefab;
    public BeautyLevelsListPanel BeautyLevelsListPanelPrefab;
    public PatientLibraryPanel PatientLibraryPanelPrefab;
    public WarehouseUIController WarehouseUIPrefab;
    public SettingsUIController SettingsUIPrefab;
    public GiftBoxUIController GiftBoxUIController;

    /// <summary>
    /// Null until Start runs, so GetPrefab cannot be used before then.
    /// </summary>
    private Dictionary<string, MonoBehaviour> definedPrefabs;

    private static UISingletonManager instance;

    public static UISingletonManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UISingletonManager>();
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        UISingletonManager usm = this;
        // Every prefab field has to be assigned and of a distinct runtime type: GetType on an
        // unassigned field throws, and Dictionary.Add throws on a repeated key. Keys come from the
        // object's runtime type, so a subclass instance is filed under the subclass name.
        Dictionary<string, MonoBehaviour> prefabs = new Dictionary<string, MonoBehaviour>();
        prefabs.Add(UISingletonManager.GetPrefabCode(ConnectionLossDialogPrefab.GetType()), ConnectionLossDialogPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(GenericOptionDialogPrefab.GetType()), GenericOptionDialogPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(PremiumSaleDialogPrefab.GetType()), PremiumSaleDialogPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(PurchaseBlockPanelPrefab.GetType()), PurchaseBlockPanelPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(BlueprintStorePanelPrefab.GetType()), BlueprintStorePanelPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(BeautyLevelDialogPrefab.GetType()), BeautyLevelDialogPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(BeautyLevelsListPanelPrefab.GetType()), BeautyLevelsListPanelPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(PatientLibraryPanelPrefab.GetType()), PatientLibraryPanelPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(WarehouseUIPrefab.GetType()), WarehouseUIPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(SettingsUIPrefab.GetType()), SettingsUIPrefab);
        prefabs.Add(UISingletonManager.GetPrefabCode(GiftBoxUIController.GetType()), GiftBoxUIController);
        usm.definedPrefabs = prefabs;
    }

    /// <summary>
    /// An unknown type string logs an error and returns null instead of throwing.
    /// </summary>
    public static MonoBehaviour GetPrefab(string type)
    {
        if (UISingletonManager.Instance.definedPrefabs.ContainsKey(type))
        {
            return UISingletonManager.instance.definedPrefabs[type];
        }

        Debug.LogError("No UI prefab found for type " + type);
        return null;
    }

    /// <summary>
    /// Type.ToString gives the namespace-qualified type name, so keys passed to GetPrefab have to
    /// be built the same way.
    /// </summary>
    public static string GetPrefabCode(Type prefabType)
    {
        return prefabType.ToString();
    }
}
