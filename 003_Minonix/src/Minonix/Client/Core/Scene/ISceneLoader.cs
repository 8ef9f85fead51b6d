namespace Minonix.Client.Core.Scene
{
    /// <summary>
    /// Базовый интерфейс загрузчика - для каждой сцены, разработчик должен создать свой загрузчик сцен, этот класс должен создавать контекст для новой сцены.
    /// Создавать координационные элементы по типу Mediatorов и Сервисов. А так же из стадии stop loading выгружать ненужные точки подключения.
    /// </summary>
    public interface ISceneLoader
    {
        /// <summary>
        /// Called once per scene change after the old context is gone.
        /// </summary>
        void LoadScene();
    }
 
}
