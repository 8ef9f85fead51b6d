/*
 * On Start, loads the battle UI prefab asynchronously through the asset manager and instantiates
 * it when the callback receives it.
 */
using Minonix.Client.Common;
using UnityEngine;

namespace Scripts.Core
{
    public class BattleSceneController : MonoBehaviour
    {
        private void Start()
        {
            HeroesAssetManager.Instance.GetAssetAsynk<GameObject>("UI/Battle.prefab",
                delegate(GameObject prefab)
                {
                    HeroesAssetManager.Instantiate<GameObject>(prefab);
                });
        }
    }
}
