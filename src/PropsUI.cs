/*
 * Prop shop that remembers the place passed to ShowList. When an item is picked, it places that
 * prop there through GameplayController, then hides the list.
 */
using UnityEngine;
public class PropsUI : ShopUI
{
    PropPlace _selectedPropPlace;

    public void ShowList(PropPlace propPlace)
    {
        ShowSelectUI();
        _selectedPropPlace = propPlace;
    }

    public override void SelectItem(int id)
    {
        if(_selectedPropPlace != null)
        {
            GameplayController.instance.PlaceProp(id, _selectedPropPlace);
        }

        HideUI();
    }
}
