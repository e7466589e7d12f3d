// Stands in for Unity's Addressables (namespace UnityEngine.AddressableAssets): loads by address
// through the asset store (see AssetStore.cs: the address is the asset's path from the project
// root), completing on a later frame through an AsyncOperationHandle. A failed load (a prefab with
// no file) gives a Failed handle whose exception names the address, and logs it, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        // How the assets of several keys combine: all of them (Union), those every key gives
        // (Intersection) or those of the first key that gives any (UseFirst).
        public enum MergeMode { None = 0, UseFirst = 0, Union = 1, Intersection = 2 }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) =>
            new AsyncOperationHandle<TObject>(new AsyncOp<TObject>(() => (TObject)(object)AssetStore.Load(key?.ToString(), typeof(TObject))));

        // Loads the assets of the keys, calling callback for each asset as it is loaded.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            return new AsyncOperationHandle<IList<TObject>>(new AsyncOp<IList<TObject>>(() =>
            {
                var result = new List<TObject>();
                bool first = true;
                foreach (object key in keys)
                {
                    var asset = (TObject)(object)AssetStore.Load(key?.ToString(), typeof(TObject));
                    if (mode == MergeMode.Intersection && !first) result.RemoveAll(a => !Equals(a, asset));
                    else if (!result.Contains(asset)) result.Add(asset);
                    first = false;
                    if (mode == MergeMode.UseFirst) break;
                }
                foreach (TObject asset in result) callback?.Invoke(asset);
                return result;
            }));
        }

        // Drops the handle's hold on its assets; the store keeps loaded assets for the run.
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { }

        public static void Release(AsyncOperationHandle handle) { }
    }
}
