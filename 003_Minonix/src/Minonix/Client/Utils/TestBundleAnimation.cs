using System.Collections.Generic;
using Minonix.Client.Common;
using HeroesOfPuzzleStone;
using Scripts.Factory;
using UnityEngine;

namespace Minonix.Client.Utils
{
    /// <summary>
    /// Pressing Space spawns the unit or spell animation named by _id, but only after OnComplete
    /// has run, once Start has loaded the config and the bundle _bundleId.
    /// </summary>
    public class TestBundleAnimation : MonoBehaviour
    {
        private readonly UnitFactory _unitFactory;
        private readonly SpellFactory _spellFactory;

        [SerializeField]
        private string _bundleId;

        [SerializeField]
        private string _id;

        [SerializeField]
        private BundleContentType _type;

        private bool _isConfigLoaded;

        public TestBundleAnimation()
        {
            _unitFactory = new UnitFactory();
            _spellFactory = new SpellFactory();
        }

        private void Start()
        {
            // Points the asset manager at the bundle location for the current platform.
            HeroesAssetManager.Instance.AssetBundleUrl = AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(
                "https://static.example/minonix/dev/assets/hop/");                
            // The config first, then the bundle named by _bundleId; OnComplete runs when it is loaded.
            HeroesAssetManager.Instance.DownloadAssetBundleConfig(() =>
                HeroesAssetManager.Instance.DownloadBundles(new List<string> { _bundleId }, OnComplete, null, null), null);
        }

        private void OnComplete()
        {
            _isConfigLoaded = true;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (_isConfigLoaded == false)
                {
                    return;
                }

                // Any other _type value is ignored.
                switch (_type)
                {
                    case BundleContentType.UnitAnimation:
                        Instantiate(_unitFactory.GetUnitAnimation(_id));
                    break;

                    case BundleContentType.SpellAnimation:
                    Instantiate(_spellFactory.GetSpellAnimation(_id));
                    break;
                }
            }
        }

        private void OnDestroy()
        {
            _spellFactory.Dispose();
        }
    }
}
