/*
 * Loads and instantiates the panel shown at the end of a battle. CreateContent stores the caller's
 * callback and, by content type, asks HeroesAssetManager for one of five prefabs. When the asset
 * arrives, OnLoadCallback clones it, parents the clone under the transform given at construction
 * and hands it to the stored callback. Only one callback is kept, so a second request made before
 * the first load returns sends both clones to the later callback.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
    public class BattleEndFactory
    {
        private Transform _transform;
        private System.Action<BattleEndContent> _onLoadComplete;

        public BattleEndFactory(Transform transform)
        {
            _transform = transform;
        }

        public void CreateContent(BattleEndContentType contentType, System.Action<BattleEndContent> onLoadComplete)
        {
            _onLoadComplete = onLoadComplete;

            // Only these five types start a load; any other value, such as PveLooseImproveDeck,
            // loads nothing and the callback is never called.
            switch (contentType)
            {
                case BattleEndContentType.SpecialBattleWin:
                    HeroesAssetManager.Instance.GetAssetAsynk<SpecialMissionWinContent>("DefaultResources/Prefabs/Battle/BattleEnd/SpecialMissionWinContent.prefab", OnLoadCallback);
                    break;
                case BattleEndContentType.PveWin:
                    HeroesAssetManager.Instance.GetAssetAsynk<Win.PveWinContent>("DefaultResources/Prefabs/Battle/BattleEnd/PveWinContent.prefab", OnLoadCallback);
                    break;
				case BattleEndContentType.PvpWin:
					HeroesAssetManager.Instance.GetAssetAsynk<Win.PvpWinContent>("DefaultResources/Prefabs/Battle/BattleEnd/PvpWinContent.prefab", OnLoadCallback);
					break;
                case BattleEndContentType.PveLoose:
                    HeroesAssetManager.Instance.GetAssetAsynk<PveLooseContent>("DefaultResources/Prefabs/Battle/BattleEnd/PveLooseContent.prefab", OnLoadCallback);
                    break;
                case BattleEndContentType.PvpLoose:
                    HeroesAssetManager.Instance.GetAssetAsynk<PvpLooseContent>("DefaultResources/Prefabs/Battle/BattleEnd/PvpLooseContent.prefab", OnLoadCallback);
                    break;
            }
        }

        private void OnLoadCallback<T>(T battleEndContent) where T : BattleEndContent
        {
            var tmpBattleEndContent = (BattleEndContent) Object.Instantiate(battleEndContent);
            tmpBattleEndContent.transform.SetParent(_transform);
            // A null callback is allowed; the clone is still created and parented.
            if (_onLoadComplete != null)
            {
                _onLoadComplete.Invoke(tmpBattleEndContent);
            }
        }
    }
}
