/*
 * Empty MonoSingleton component that declares no members of its own.
 */
using Minonix.Client.Core.Singleton;
using UnityEngine;

namespace Minonix.Client.Notifications
{
    public sealed class StatisticsContainer : MonoSingleton<StatisticsContainer>
    {
    }
}
