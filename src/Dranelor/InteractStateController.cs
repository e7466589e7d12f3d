/*
 * Keeps at most one InteractStateView HUD for each InteractableObject, stored in a dictionary
 * keyed by the unit. Bind instantiates the view prefab under a scene root found by its hierarchy
 * path and hands the unit to it. Remove recycles one view and drops its key, while RemoveAll
 * destroys every view and empties the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dranelor
{
    public class InteractStateController : BaseSingleTon<InteractStateController>
    {
        const string Root = "动态界面/InteractStateHudRoot";
        readonly Dictionary<InteractableObject, InteractStateView> _unit2Hud = new Dictionary<InteractableObject, InteractStateView>();
        public void Bind(InteractableObject unit)
        {
            // Binding a unit that is already bound does nothing, so repeated calls never spawn a
            // second HUD for it.
            if (_unit2Hud.ContainsKey(unit))
            {
                return;
            }
            var hudPrefab = AssetUtil.InstantiateSync<InteractStateView>("Assets/AddressableAssets/Mix/UI/Battle/InteractState/InteractStateView.prefab");
            var parent = GameObject.Find(Root);
            var trans = hudPrefab.transform;
            trans.SetParent(parent.transform);
            // Parks the new view far above the canvas so it stays out of sight until the view's
            // own Update positions it.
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
            foreach (var item in _unit2Hud.Values)
            {
                LogUtil.Log("卸载一个");
                GameObject.Destroy(item.gameObject);
            }
            _unit2Hud.Clear();
            LogUtil.Log("卸载");
        }

    }
}
