/*
 * On start, scales the object by screen aspect ratio (width over height): 0.668 or wider gets
 * 1.12, 0.565 or narrower gets 0.85, and anything in between keeps its scale. For example,
 * 1080x1920 gives 0.5625 and so 0.85. Each enable stops and replays the DragonBones player, if one
 * is assigned.
 */
using UnityEngine;
using DragonBones;

namespace Minonix.Client.Gui.Views.New
{
    internal class ObeliskMachine : MonoBehaviour
    {
        [SerializeField]
        private DBPlayer _dbPlayer;

        private void Start()
        {
            var ratio = (float)(Screen.width / (float)Screen.height);

            if(ratio >= 0.668)
            {
                transform.localScale = new Vector3(1.12f, 1.12f, 1.12f);
            }
            else if(ratio <= 0.565)
            {
                transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
        }

        private void OnEnable()
        {
            if(_dbPlayer == null)
                return;

            _dbPlayer.Stop();
            _dbPlayer.Play();
        }
    }
}
