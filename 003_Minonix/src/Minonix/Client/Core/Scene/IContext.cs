namespace Minonix.Client.Core.Scene
{
    /// <summary>
    /// Реализация контекстов, здесь будут все необходимные данные обо всём, что будет в контексте сцены. 
    /// При переходе в новую сцену - старый контекст уничтожается.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// New objects need a parameterless constructor.
        /// </summary>
        T AddObject<T>() where T:IContextObject,new();
        void RemoveObject<T>() where T:IContextObject;
        /// <summary>
        /// Class constraint allows returning null when no object of T is present.
        /// </summary>
        T GetObject<T>() where T:class,IContextObject;
        void Clear();
    }
}
