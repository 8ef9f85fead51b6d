using System;

namespace Minonix.Client.Core.Singleton
{
    /// <summary>
    /// Resources path of the prefab that MonoSingleton instantiates when no instance exists yet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SingletonPrefabAttribute : Attribute
    {
        public SingletonPrefabAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
