/*
 * Command whose execution only writes a fixed debug log line.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Minonix.Client.Common.Controllers
{
    class StartCommand : Command
    {
        public override void Execute()
        {
            Debug.Log("StartCommand Execute");
        }
    }
}
