/*
 * Builds three rows of pooled stones and blows them up, so the demolition effect can be watched.
 * Start loads the stone and explosion prefabs. It fills an ObjectPool of stones and sets up a
 * StonesDemolitionist with that pool. It then lays out red, green and blue rows of 4, 3 and 5
 * stones with CreateLine. After three seconds it hands the jagged row array to BlowUp. CreateLine
 * places each stone through CreateStone, which takes stones from the same pool.
 */
using System.Collections;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Common;
using Minonix.Client.Common.Pooling;
using HeroesOfPuzzleStone;
using UnityEngine;

namespace Assets.Scripts.Test
{
    public class TestStonesDemolitionist : MonoBehaviour
    {
        /// <summary>
        /// This is both the gap between stones in a row and the gap between rows: Start puts rows
        /// at y 0, -1.58 and -3.16.
        /// </summary>
        private const float CellSize = 1.58f;

        private ObjectPool _stonesPool;

        private IEnumerator Start()
        {
            var assetManager = new HeroesAssetManager
            {
                AssetBundleUrl = AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(string.Empty)
            };

            var stonePrefab = assetManager.GetAsset<GameObject>("DefaultResources/Prefabs/Battle/StoneBoard/Stone.prefab");
            // The pool starts with 20 stones. Both delegates deactivate a stone, and the last one
            // also puts back the prefab's scale, so a stone that was shrunk during an explosion
            // comes back at full size.
            _stonesPool = new ObjectPool(stonePrefab, 20,
                delegate (GameObject go)
                {
                    go.SetActive(false);
                },
                null,
                delegate (GameObject go)
                {
                    go.SetActive(false);
                    go.transform.localScale = stonePrefab.transform.localScale;
                });

            var explosion = assetManager.GetAsset<GameObject>(
                "DefaultResources/Prefabs/Battle/StoneBoard/StoneExplosion.prefab");
            var stonesDemolitionist = new StonesDemolitionist();
            stonesDemolitionist.Initialize(explosion.GetComponent<IStoneExplosionEffect>(), 33, _stonesPool);

            var stones = new IStoneView[3][];
            stones[0] = CreateLine(StoneColor.Red, 4, new Vector3(0f, -0f, 0f), CellSize);
            stones[1] = CreateLine(StoneColor.Green, 3, new Vector3(0f, -1.58f, 0f), CellSize);
            stones[2] = CreateLine(StoneColor.Blue, 5, new Vector3(0f, -3.16f, 0f), CellSize);

            // Waiting first leaves the built rows on screen for three seconds before they are
            // destroyed.
            yield return new WaitForSeconds(3f);
            
            stonesDemolitionist.BlowUp(false, null, stones, 1.5f, false, () =>
            {
                Debug.Log("COMPLETED");
            });

        }


        private IStoneView CreateStone(StoneColor color, Vector3 position)
        {
            GameObject gameObject = _stonesPool.GetObject();
            // The pool's delegates leave stones inactive, so each stone is switched on here before
            // it is set up and placed.
            gameObject.SetActive(true);
            var stoneView = gameObject.GetComponent<IStoneView>();
            stoneView.Init(color, StoneType.Simple);
            gameObject.transform.position = position;
            return stoneView;
        }

        /// <summary>
        /// Centres the row on pos.x. For count 4 and spacing 1.58, l is 4.74, so x runs -2.37,
        /// -0.79, 0.79, 2.37.
        /// </summary>
        private IStoneView[] CreateLine(StoneColor color, int count, Vector3 pos, float spacing)
        {
            var result = new IStoneView[count];
            float l = (count - 1) * spacing;
            float curX = -l * 0.5f + pos.x;
            for (int i = 0; i < count; i++)
            {
                result[i] = CreateStone(color, new Vector3(curX, pos.y, pos.z));
                curX += spacing;
            }

            return result;
        }
    }
}
