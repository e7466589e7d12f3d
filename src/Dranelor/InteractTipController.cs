/*
 * Keeps at most one InteractTipView for each InteractableObject. Bind creates the view under a
 * scene root found by path and parks it off-screen until the view places itself. Remove and
 * RemoveAll return views through AssetUtil.Recycle and drop their keys.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Dranelor
{
    public class InteractTipController : BaseSingleTon<InteractTipController>
    {
        const string Root = "动态界面/InteractTipHudRoot";
        readonly Dictionary<InteractableObject, InteractTipView> _unit2Hud = new Dictionary<InteractableObject, InteractTipView>();

        public void Bind(InteractableObject unit)
        {
            // Repeated binds for the same unit are ignored.
            if (_unit2Hud.ContainsKey(unit))
            {
                return;
            }
            var hudPrefab = AssetUtil.InstantiateSync<InteractTipView>("Assets/AddressableAssets/Mix/UI/Battle/InteractTip/InteractTipView.prefab");
            var parent = GameObject.Find(Root);
            var trans = hudPrefab.transform;
            trans.SetParent(parent.transform);
            trans.localPosition = Vector3.up * 9999;
            hudPrefab.SetOwner(unit);
            hudPrefab.name = unit.name;
            _unit2Hud.Add(unit, hudPrefab);
        }
        public void Remove(InteractableObject unit)
        {
            if (!_unit2Hud.ContainsKey(unit))
            {
                return;
            }
            AssetUtil.Recycle(_unit2Hud[unit].gameObject);
            _unit2Hud.RemoveSafe(unit);
        }

        public void RemoveAll()
        {
            // Unlike the state controller, this recycles each view instead of destroying it, then
            // clears the map.
            foreach (var item in _unit2Hud.Values)
            {
                AssetUtil.Recycle(item.gameObject);
            }
            _unit2Hud.Clear();
        }
    }
}
