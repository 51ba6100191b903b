/*
 * Sets its label once, at Start, to the generic plural name of its prop type.
 */
using UnityEngine;
using TMPro;

public class ShopCategoryCardName : MonoBehaviour {
    public TextMeshProUGUI CardName;

    public PropType CardPropType;

    private void Start() {
		CardName.text = PropDefinition.GetPropGenericPluralName(CardPropType);
    }
}
