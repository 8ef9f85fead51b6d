/*
 * Execute has an empty body, so running this command has no effect.
 */
using Minonix.Client.Core;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class StartRevengeCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
